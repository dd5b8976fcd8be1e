/*
 * Builds saved games through Storage, writes them to PlayerPrefs, then reads them back with a
 * fresh Storage after Restart drops the one in memory. Each test checks what survives: counts,
 * boards and the active mode, and that Write skips records that have not changed.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Saved games: what Storage writes through PlayerPrefs and reads back in a new process.
/// </summary>
public class StorageTests : GameTest
{
	[Fact]
	public void ASavedGameIsReadBackByANewStorage()
	{
		Storage storage = new Storage();
		storage.SetActiveGameData(Game.MODE_NORMAL);
		storage.CreateAndActivePlayData(Board(8, 7, 6, 5, 4, 3, 2, 1));
		storage.CreateAndActivePlayData(Board(0, 1, 2, 3, 4, 5, 6, 8));
		storage.ActiveSolvedCount = 3;
		storage.ActivePlayData.MoveCount = 12;
		storage.ActivePlayData.UndoCount = 2;
		// Both play records are kept, the second active, with a table apart from its start.
		storage.ActivePlayData.TableData = Board(0, 1, 2, 3, 4, 5, 7, 6);
		storage.Write();

		Restart();
		Storage read = new Storage();
		Assert.Equal(Game.MODE_NORMAL, read.ActiveMode);
		Assert.Equal(3, read.ActiveSolvedCount);
		Assert.Equal(3, read.SolvedCountAll);
		Assert.Equal(2, read.ActivePlayDataList.Count);
		Assert.Equal(new[] {8, 7, 6, 5, 4, 3, 2, 1}, read.ActivePlayDataList[0].StartData.PositionId);
		Assert.Equal(12, read.ActiveMoveCount);
		Assert.Equal(2, read.ActiveUndoCount);
		Assert.Equal(new[] {0, 1, 2, 3, 4, 5, 6, 8}, read.ActiveStartData.PositionId);
		Assert.Equal(new[] {0, 1, 2, 3, 4, 5, 7, 6}, read.ActiveTableData.PositionId);
		Assert.Equal(new[] {0, 1, 2, 3, 4, 5, 6, 7}, read.ActiveTableData.CardId);
	}

	[Fact]
	public void AClearedActiveModeRestoresNoGame()
	{
		Storage storage = new Storage();
		storage.SetActiveGameData(Game.MODE_EASY);
		storage.CreateAndActivePlayData(Board(0, 1));
		// Clearing the active mode drops only the selection: the Easy game's one play record is
		// still read back.
		storage.ClearActiveMode();
		storage.Write();

		Restart();
		Storage read = new Storage();
		Assert.Equal(-1, read.ActiveMode);
		Assert.Null(read.ActiveGameData);
		Assert.Single(read.GetGameData(Game.MODE_EASY).PlayData);
	}

	[Fact]
	public void OnlyChangedRecordsAreWrittenAgain()
	{
		Storage storage = new Storage();
		storage.SetActiveGameData(Game.MODE_HARD);
		storage.CreateAndActivePlayData(Board(0, 1));
		storage.Write();
		// The key is overwritten behind Storage's back; a Write with nothing changed must leave 5,
		// while a changed move count is written again.
		PlayerPrefs.SetInt("SDV1_MC_3_0", 5);
		storage.Write();
		Assert.Equal(5, PlayerPrefs.GetInt("SDV1_MC_3_0", 0));
		storage.ActivePlayData.MoveCount = 1;
		storage.Write();
		Assert.Equal(1, PlayerPrefs.GetInt("SDV1_MC_3_0", 0));
	}
}
