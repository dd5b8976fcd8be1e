/*
 * Drives the title and play scenes through Player's clicks, drags, taps and key presses, then
 * reads the results from card positions, on-screen texts, the dialog and storage. Most tests save
 * NEARLY_SOLVED as the active Beginner game first, so Play resumes that exact board; cells count
 * as y * 3 + x on its 3-wide grid.
 */
using RalmeBex;
using UnityEngine;
using Xunit;

/// <summary>
/// What the title and play screens do, through the scenes as the game loads them.
/// </summary>
public class PlayTests : GameTest
{
	[Fact]
	public void TitleDisablesChallengeAndLoadsTheCardSets()
	{
		StartTitle();
		// The Challenge sprite has this red value, and a click at y -2.4, where Play's 2.4 - 1.2 *
		// mode puts mode 4, leaves the title showing.
		Assert.Equal(0.27450982f, GameObject.Find("Challenge").transform.Find("normal").GetComponent<SpriteRenderer>().color.r);
		Player.Click(0, -2.4f);
		Player.Wait(1);
		Assert.Equal("title", Player.Scene);
		ResourceManager rm = Game.GetInstance().GetResourceManager();
		for (int mode = 0; mode < Game.MODE_COUNT; mode++)
		{
			Assert.True(rm.GetLoadedGamePrefab(mode) && rm.GetLoadedGuidePrefab(mode));
		}
	}

	[Theory]
	[InlineData(Game.MODE_BEGINNER, 7, 3, "Beginner")]
	[InlineData(Game.MODE_EASY, 14, 4, "Easy")]
	[InlineData(Game.MODE_NORMAL, 8, 3, "Normal")]
	[InlineData(Game.MODE_HARD, 15, 4, "Hard")]
	public void EachModeDealsItsBoard(int mode, int cards, int width, string name)
	{
		Play(mode);
		Assert.Equal("play", Player.Scene);
		Assert.Equal(width, Game.GetInstance().GetXCount());
		// Distinct cells equal the card count, so no two cards share a cell; Layout also asserts
		// each card sits exactly on its cell.
		Assert.Equal(cards, new System.Collections.Generic.HashSet<int>(Layout()).Count);
		Assert.Equal("0/0", Text("SolvedCount"));
		Assert.Equal("0", Text("MoveCount"));
		Assert.Equal(name, Text("Mode"));
	}

	[Fact]
	public void DragMovesACardIntoTheFreeCellBesideIt()
	{
		SaveBoard(Game.MODE_BEGINNER, NEARLY_SOLVED);
		Play(Game.MODE_BEGINNER);
		// Card 4 at (1,1) is dragged toward cell 7, which card 6 holds, and the next drag of card
		// 5 is only 0.4 units long; neither moves a card or counts.
		Drag(1, 1, 1, 2);
		Player.Drag(Cell(2, 1).x, Cell(2, 1).y, Cell(2, 1).x, Cell(2, 1).y - 0.4f);
		Player.Wait(1);
		Assert.Equal(NEARLY_SOLVED, Layout());
		Assert.Equal("0", Text("MoveCount"));
		Drag(2, 1, 2, 2);
		Assert.Equal(new[] {0, 1, 2, 3, 4, 8, 7}, Layout());
		Assert.Equal("1", Text("MoveCount"));
	}

	[Fact]
	public void TapMovesACardIntoAFreeNeighbourAndLeavesABlockedOne()
	{
		SaveBoard(Game.MODE_BEGINNER, NEARLY_SOLVED);
		Play(Game.MODE_BEGINNER);
		Game.GetInstance().SetMoveMode(Game.MOVE_BY_CLICK);
		// Card 4 has no free neighbour, so tapping it does nothing; tapping card 5 slides it down
		// into free cell 8.
		Player.Click(Cell(1, 1).x, Cell(1, 1).y);
		Player.Wait(1);
		Assert.Equal(NEARLY_SOLVED, Layout());
		Player.Click(Cell(2, 1).x, Cell(2, 1).y);
		Player.Wait(1);
		Assert.Equal(new[] {0, 1, 2, 3, 4, 8, 7}, Layout());
		Assert.Equal("1", Text("MoveCount"));
	}

	[Fact]
	public void ATappedSlideStopsOnItsCellAndATapDuringItSendsTheCardBack()
	{
		// On the 4x4 board, Lerp's last step from column 0 to 1 falls a rounding step short.
		SaveBoard(Game.MODE_EASY, 0, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14);
		Play(Game.MODE_EASY);
		Game.GetInstance().SetMoveMode(Game.MOVE_BY_CLICK);
		CardBehaviour card = Cards().Find(c => c.CardID == 0);
		Player.Click(Cell(0, 0).x, Cell(0, 0).y);
		Player.Wait(1);
		Assert.True(Settled(card));
		// Two taps with no wait between: the first starts card 0's slide back to cell 0, the
		// second, during it, sends it back to cell 1, and each counts, so three moves in all.
		Player.Click(Cell(1, 0).x, Cell(1, 0).y);
		Player.Click(Cell(1, 0).x, Cell(1, 0).y);
		Player.Wait(1);
		Assert.Equal(1, card.X);
		Assert.Equal(Cell(1, 0), card.transform.position);
		Assert.Equal("3", Text("MoveCount"));
	}

	[Fact]
	public void AButtonsColliderMatchesItsScaledSprite()
	{
		// Both state children are scaled 2 before ButtonBehaviour is added, and the collider width
		// read right after follows that scale.
		GameObject button = new GameObject("Big");
		foreach (string state in new[] {"normal", "hover"})
		{
			GameObject sprite = new GameObject(state);
			sprite.transform.parent = button.transform;
			sprite.transform.localScale = new Vector3(2, 2, 1);
			sprite.AddComponent<SpriteRenderer>();
		}
		button.AddComponent<ButtonBehaviour>();
		Assert.Equal(2, button.GetComponent<BoxCollider2D>().size.x);
	}

	[Fact]
	public void UndoTakesTheLastMoveBackAndRestartLaysOutTheDealAgain()
	{
		SaveBoard(Game.MODE_BEGINNER, NEARLY_SOLVED);
		Play(Game.MODE_BEGINNER);
		// Card 5 moves to cell 8, then card 4 into the cell 5 it left; Undo returns only card 4,
		// and Restart restores the saved start.
		Drag(2, 1, 2, 2);
		Drag(1, 1, 2, 1);
		Tap("Undo");
		Assert.Equal(new[] {0, 1, 2, 3, 4, 8, 7}, Layout());
		Tap("Restart");
		Assert.Equal(NEARLY_SOLVED, Layout());
		Assert.Equal("0", Text("MoveCount"));
	}

	[Fact]
	public void SolvingCountsItAndTheDialogsOkDealsANewBoard()
	{
		SaveBoard(Game.MODE_BEGINNER, NEARLY_SOLVED);
		Play(Game.MODE_BEGINNER);
		// Card 6 moves from cell 7 to cell 6, leaving cards 0-6 in order, which plays the solved
		// sound and counts one solve.
		Drag(1, 2, 0, 2);
		Assert.Contains("sound: solved", Output.ToString());
		Assert.Equal("1/1", Text("SolvedCount"));
		DialogBehaviour dialog = Game.GetInstance().GetDialog();
		Assert.True(dialog.Visible);
		Assert.Equal(Config.DEF_TEXT_ENDGAME, Text("Text"));
		// The left dialog button confirms: it deals a fresh board of 7 cards and adds a second
		// play record to the mode.
		Player.Click(-0.9f, -1);
		Player.Wait(1);
		Assert.False(dialog.Visible);
		Assert.Equal(7, Cards().Count);
		Assert.Equal("0", Text("MoveCount"));
		Assert.Equal(2, Game.GetInstance().GetStorage().ActivePlayDataList.Count);
	}

	[Fact]
	public void PauseSavesAndGoesBackThroughTheInterstitial()
	{
		SaveBoard(Game.MODE_BEGINNER, NEARLY_SOLVED);
		Play(Game.MODE_BEGINNER);
		Drag(2, 1, 2, 2);
		Tap("Pause");
		Assert.Contains("ad: interstitial", Output.ToString());
		Assert.Equal("title", Player.Scene);
		Restart();
		Assert.Equal(1, Game.GetInstance().GetStorage().ActiveMoveCount);
	}

	[Fact]
	public void EscapeOnTheTitleAsksBeforeQuitting()
	{
		StartTitle();
		Player.KeyUp(KeyCode.Escape);
		Player.Wait(1);
		Assert.True(Game.GetInstance().GetDialog().Visible);
		Assert.Equal(Config.DEF_TEXT_QUIT, Text("Text"));
		// The right button dismisses the quit dialog; after a second Escape the left one confirms
		// and sets Quitting.
		Player.Click(0.9f, -1);
		Player.Wait(1);
		Assert.False(Game.GetInstance().GetDialog().Visible);
		Assert.False(Player.Quitting);
		Player.KeyUp(KeyCode.Escape);
		Player.Click(-0.9f, -1);
		Assert.True(Player.Quitting);
		DialogBehaviour dialog = Game.GetInstance().GetDialog();
		// The two-value Vector3 gives z 0; the dialog's X and Y come from its x and y.
		dialog.ShowDialogActive(Config.DEF_TEXT_QUIT, new Vector3(1, 2));
		Assert.Equal(1, dialog.X);
		Assert.Equal(2, dialog.Y);
	}

	[Fact]
	public void LosingFocusSavesAndTheGameResumesAsItWas()
	{
		SaveBoard(Game.MODE_BEGINNER, NEARLY_SOLVED);
		Play(Game.MODE_BEGINNER);
		Drag(2, 1, 2, 2);
		// Losing focus alone must save: Restart rereads the file and Play resumes the moved board
		// with its count.
		Player.Focus(false);
		Restart();
		Play(Game.MODE_BEGINNER);
		Assert.Equal(new[] {0, 1, 2, 3, 4, 8, 7}, Layout());
		Assert.Equal("1", Text("MoveCount"));
	}
}
