// Test helper: plays a scene as the start builds it, with a PlayerPrefs file of its own, and keeps what the stand-ins print.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Dispose must run to restore the console writer. Tests run one at a time because the prefs path,
/// the console and static flags are shared by the whole process.
/// </summary>
public class Game : IDisposable
{
	public PlayingScreen screen;
	public StringWriter output = new StringWriter ();
	readonly TextWriter console = Console.Out;

	public Game (string scene = "PlayScene", params string[] prefs)
	{
		// A new temp file per game holds the prefs as "key=value" lines. The environment variable
		// must point to it before the scene loads.
		string path = Path.GetTempFileName ();
		File.WriteAllLines (path, prefs);
		Environment.SetEnvironmentVariable ("UNITY_PLAYERPREFS", path);
		Console.SetOut (output);
		// windowPopped is static and would otherwise carry over from an earlier game.
		PlayingModel.windowPopped = false;
		Scenes.Register ();
		Application.LoadLevel (scene);
		UnityPlayer.Run (1);
		GameObject game = GameObject.Find ("PlayingScreen");
		// screen stays null when the loaded scene has no PlayingScreen.
		if (game != null)
			screen = game.GetComponent<PlayingScreen> ();
	}

	public void Click (string name, float seconds = 2)
	{
		Assert.True (UnityPlayer.Click (GameObject.Find (name)), "click " + name);
		UnityPlayer.Run (seconds);
	}

	public bool Shows (string cameraName)
	{
		return GameObject.Find (cameraName).GetComponent<Camera> ().enabled;
	}

	public void Play ()
	{
		Click ("startButton");
		Assert.True (Shows ("playScreenCam"));
	}

	// Rows top first, each a kind digit or '.' a column; the last string is row 1.
	public static void Fill (PlayingModel model, params string[] rows)
	{
		// The grid is cleared first, so cells given as '.' end up empty. Only the first columnNum
		// characters of each row are read, and row 0 is never filled.
		model.resetTiles ();
		for (int i = 0; i < rows.Length; i++)
			for (int column = 0; column < model.columnNum; column++)
				if (rows [i] [column] != '.')
					model.tiles [rows.Length - i, column] = new Tile (rows.Length - i, column, "icon0" + rows [i] [column]);
	}

	public void Board (params string[] rows)
	{
		Fill (screen.playingModel, rows);
		// Reporting the change as REMOVED_TILES makes the screen redraw its tile views from the
		// model; the short run lets the views update.
		screen.OnChangedTiles (this, new ChangedTiles (Change.REMOVED_TILES, screen.playingModel.tiles, null));
		UnityPlayer.Run (0.1f);
	}

	public string Kind (int row, int column)
	{
		Tile tile = screen.playingModel.tiles [row, column];
		// Cuts "icon0" off the name, so "icon04" gives "4".
		return tile == null ? "." : tile.name.Substring (5);
	}

	public void Dispose ()
	{
		Console.SetOut (console);
	}
}
