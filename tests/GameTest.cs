using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with an empty scene, empty saved settings in a folder of its own, no mode
/// chosen, and what the game writes to the console caught in Output.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Output = new StringWriter();
	readonly TextWriter _Console = Console.Out;
	readonly string _Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Scenes.Register();
		Application.persistentDataPath = _Folder;
		PlayerPrefs.DeleteAll();
		foreach (GameObject go in Player.Objects)
		{
			UnityEngine.Object.Destroy(go);
		}
		Game.GetInstance().SetMode(Game.MODE_NONE);
		Game.GetInstance().SetMoveMode(Game.MOVE_BY_DRAG);
		Game.GetInstance()._Storage = null;
		Console.SetOut(Output);
	}

	public void Dispose()
	{
		Console.SetOut(_Console);
		if (Directory.Exists(_Folder))
		{
			Directory.Delete(_Folder, true);
		}
	}

	/// <summary>Reads the saved settings back from the file, as a new process would.</summary>
	protected void Restart()
	{
		Application.persistentDataPath = _Folder;
		Game.GetInstance().SetMode(Game.MODE_NONE);
		Game.GetInstance()._Storage = null;
	}

	/// <summary>
	/// Saves a game of the mode in which card i lies at cell cells[i], and makes it the active one.
	/// </summary>
	protected static void SaveBoard(int mode, params int[] cells)
	{
		Storage storage = new Storage();
		storage.SetActiveGameData(mode);
		storage.CreateAndActivePlayData(Board(cells));
		storage.Write();
	}

	/// <summary>A layout in which card i lies at cell cells[i].</summary>
	internal static ud.ObjectData Board(params int[] cells)
	{
		ud.ObjectData od = new ud.ObjectData();
		for (int i = 0; i < cells.Length; i++)
		{
			od.Append(i, cells[i]);
		}
		return od;
	}

	/// <summary>
	/// A Beginner board one move from solved: cards 0-5 in order, card 6 at cell 7, cells 6 and 8
	/// free. Card 4 in the middle is blocked on all sides.
	/// </summary>
	protected static readonly int[] NEARLY_SOLVED = {0, 1, 2, 3, 4, 5, 7};

	protected static void StartTitle()
	{
		Player.Load("title");
		Player.Wait(1);
	}

	/// <summary>Taps the mode's button on the title and waits for the deal to settle.</summary>
	protected static void Play(int mode)
	{
		StartTitle();
		Player.Click(0, 2.4f - 1.2f * mode);
		Player.Wait(1);
	}

	protected static void Tap(string button)
	{
		Vector3 at = GameObject.Find(button).transform.position;
		Player.Click(at.x, at.y);
		Player.Wait(1);
	}

	protected static Vector3 Cell(int x, int y)
	{
		return Helper.GetCardWorldPosition(x, y);
	}

	protected static void Drag(int x, int y, int toX, int toY)
	{
		Player.Drag(Cell(x, y).x, Cell(x, y).y, Cell(toX, toY).x, Cell(toX, toY).y);
		Player.Wait(1);
	}

	protected static List<CardBehaviour> Cards()
	{
		List<CardBehaviour> cards = new List<CardBehaviour>();
		foreach (GameObject go in Player.Objects)
		{
			CardBehaviour card = go.GetComponent<CardBehaviour>();
			if (card != null)
			{
				cards.Add(card);
			}
		}
		return cards;
	}

	/// <summary>The cell of each card by card ID, as y * width + x, checked against its position.</summary>
	protected static int[] Layout()
	{
		List<CardBehaviour> cards = Cards();
		int[] cells = new int[cards.Count];
		foreach (CardBehaviour card in cards)
		{
			Assert.Equal(Cell(card.X, card.Y), card.transform.position);
			cells[card.CardID] = Helper.GetIDFromXY(card.X, card.Y);
		}
		return cells;
	}

	/// <summary>Whether nothing moves the card any more: put a unit aside for a frame, it stays there.</summary>
	protected static bool Settled(CardBehaviour card)
	{
		Vector3 at = card.transform.position;
		card.transform.position = at + new Vector3(1, 0, 0);
		Player.Frame();
		bool settled = card.transform.position == at + new Vector3(1, 0, 0);
		card.transform.position = at;
		return settled;
	}

	protected static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<TextMeshPro>().text;
	}
}
