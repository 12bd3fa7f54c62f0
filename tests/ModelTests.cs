/*
 * Tests PlayingModel on its own, with no scene, calling its grid steps directly. Every test gets a
 * new model, a new empty prefs file and lists that record each break event and each action the
 * model raises. Boards use Game.Fill's layout, with row 1 as the last string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class ModelTests
{
	readonly PlayingModel model;
	readonly List<CollectedTileEvent> breaks = new List<CollectedTileEvent> ();
	readonly List<PlayingAction> actions = new List<PlayingAction> ();

	public ModelTests ()
	{
		// The prefs file is set before the model is built, so saved scores start empty.
		Environment.SetEnvironmentVariable ("UNITY_PLAYERPREFS", Path.GetTempFileName ());
		model = new PlayingModel ();
		model.resetTiles ();
		model.selectedTilesHandler += (sender, e) => breaks.Add (e);
		model.playingActionHandler += (sender, e) => actions.Add (e.action);
	}

	void Board (params string[] rows)
	{
		Game.Fill (model, rows);
	}

	static string[] Cells (IEnumerable<Tile> tiles)
	{
		return tiles.Select (tile => tile.row + "-" + tile.column).OrderBy (cell => cell).ToArray ();
	}

	[Fact]
	public void ATapTakesTheTilesOfItsKindJoinedByTheirSidesOnly ()
	{
		// 2-0 joins 2-1, 3-0 and 1-1 by their sides. The 1 at 3-2 touches 2-1 only at a corner,
		// and 2-3 stands alone, so neither is taken.
		Board ("1.1...", "11.1..", "21....");
		model.onSelectedTile (2, 0, "2-0");
		Assert.Equal (new[] { "1-1", "2-0", "2-1", "3-0" }, Cells (breaks.Single ().selectedTiles));
		Assert.Equal (Command.NORMAL_BREAK, breaks.Single ().command);
	}

	[Fact]
	public void TilesDropIntoTheGapsAndCountTheRowsTheyFell ()
	{
		// Column 0 has a 2 at row 2 and a 3 at row 4. The 2 falls one row to row 1, and the 3
		// falls from row 4 to row 2.
		Board ("3.....", "......", "2.....", "......");
		model.reallocate (new List<Tile> ());
		Assert.Equal ("icon02", model.tiles [1, 0].name);
		Assert.Equal (1, model.tiles [1, 0].movedRow);
		Assert.Equal ("icon03", model.tiles [2, 0].name);
		Assert.Equal (4, model.tiles [2, 0].getOldRow ());
		Assert.Null (model.tiles [3, 0]);
	}

	[Fact]
	public void ComboNeedsThreeInALineAmongMovedTilesAndTakesTheirWholeGroup ()
	{
		// The three 1s in column 0 line up but none has moved, so nothing breaks. The check still
		// raises POWER_ENABLE and leaves isRemovedAds unchanged.
		Board ("1.....", "1.....", "12....");
		bool removedAds = PlayingModel.isRemovedAds;
		model.checkAutoBreak ();
		Assert.Empty (breaks);
		Assert.Contains (PlayingAction.POWER_ENABLE, actions);
		Assert.Equal (removedAds, PlayingModel.isRemovedAds);

		// Marking one tile as moved is enough to break the whole vertical line as an auto break.
		model.tiles [3, 0].movedRow = 1;
		model.checkAutoBreak ();
		Assert.Equal (Command.AUTO_BREAK, breaks.Single ().command);
		Assert.Equal (new[] { "1-0", "2-0", "3-0" }, Cells (breaks.Single ().selectedTiles));
		Assert.True (model.isAutoBreak);
	}

	[Fact]
	public void ANewRowRisesFromBelowAndLiftsTheStack ()
	{
		Board ("1.....", "2.....");
		model.spawnTiles ();
		// spawnTiles prepares the new row and elevate lifts the stack, so 2 moves to row 2, 1 to
		// row 3 and row 1 is filled in every column.
		model.elevate ();
		Assert.Equal ("icon02", model.tiles [2, 0].name);
		Assert.Equal ("icon01", model.tiles [3, 0].name);
		Assert.All (Enumerable.Range (0, 6), column => Assert.NotNull (model.tiles [1, column]));
		Assert.Null (model.tiles [0, 0]);
	}

	[Fact]
	public void TheRowBelowTheTopAlertsAndTheTopRowEndsTheGame ()
	{
		// Eleven rows reach the row below the top and raise only ALERT. One more elevate reaches
		// row 12 and raises ENDGAME.
		Board ("1.....", "2.....", "3.....", "4.....", "1.....", "2.....", "3.....", "4.....", "1.....", "2.....", "3.....");
		model.checkAlerter ();
		Assert.Equal (new[] { PlayingAction.ALERT }, actions);

		model.elevate ();
		model.checkAlerter ();
		Assert.Equal (PlayingAction.ENDGAME, actions.Last ());
	}

	[Fact]
	public void FinishedGameKeepsTheHighScoreAndTheTopFiveScores ()
	{
		// Six finished games with scores 30, 10, 50, 20, 40 and 5 leave 50 as the high score, 5 as
		// the last score and the five best in descending order, with 5 dropped.
		foreach (int point in new[] { 30, 10, 50, 20, 40, 5 }) {
			model.point = point;
			model.finishGame ();
		}
		Assert.Equal (50, UnityEngine.PlayerPrefs.GetInt ("score"));
		Assert.Equal (5, UnityEngine.PlayerPrefs.GetInt ("LastScore"));
		Assert.Equal ("50,40,30,20,10", UnityEngine.PlayerPrefs.GetString ("ListScore"));
	}
}
