// The start: does the Unity player's part. It loads StartScene, reads one command a line from standard input
// (click NAME, wait SECONDS, key escape, pause), runs two seconds of game time after each and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Holds the last main camera whose rect was printed, so Print writes the rect again only when
	/// Camera.main becomes a different camera.
	/// </summary>
	static Camera printedMain;

	public static void Main ()
	{
		// Scenes must be registered before LoadLevel can find the menu scene; the two seconds of
		// Run let the first screen settle before the first print.
		Scenes.Register ();
		Application.LoadLevel (Constants.menuSceneName);
		UnityPlayer.Run (2);
		Print ();
		string line;
		// The loop ends at end of input or once the player sets quit, for example after key
		// escape.
		while (!UnityPlayer.quit && (line = Console.ReadLine ()) != null) {
			// The split makes at most two parts, so a name containing spaces stays whole: "click a
			// b" gives the command "click" and the argument "a b".
			string[] words = line.Trim ().Split (new[] { ' ' }, 2);
			string argument = words.Length > 1 ? words [1].Trim () : string.Empty;
			switch (words [0]) {
			case "click":
				if (!UnityPlayer.Click (GameObject.Find (argument)))
					Console.WriteLine ("nothing to click at " + argument);
				UnityPlayer.Run (2);
				break;
			case "wait":
				float seconds;
				// Invariant culture makes "0.5" parse the same under any locale; a bad number
				// jumps to the usage message.
				if (!float.TryParse (argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					goto default;
				UnityPlayer.Run (seconds);
				break;
			case "key":
				KeyCode key;
				// Case-insensitive parsing lets "escape" match KeyCode.Escape.
				if (!Enum.TryParse (argument, true, out key))
					goto default;
				UnityPlayer.PressKey (key);
				UnityPlayer.Run (2);
				break;
			case "pause":
				UnityPlayer.PauseApp ();
				UnityPlayer.Run (2);
				break;
			default:
				Console.WriteLine ("commands: click NAME | wait SECONDS | key escape | pause");
				// continue skips the screen print, so a bad command prints only the usage line.
				continue;
			}
			// Nothing is printed after a command that quit the player.
			if (!UnityPlayer.quit)
				Print ();
		}
		Console.WriteLine ("quit");
	}

	static void Print ()
	{
		GameObject[] shown = UnityPlayer.Objects ().Where (UnityPlayer.Shown).ToArray ();
		Camera[] cameras = shown.Select (go => go.GetComponent<Camera> ()).Where (camera => camera != null && camera.enabled).ToArray ();
		if (Camera.main != null && Camera.main != printedMain) {
			printedMain = Camera.main;
			Console.WriteLine ("main camera rect: " + printedMain.rect);
		}
		Console.WriteLine ("== screen: " + string.Join (" ", cameras.Select (camera => camera.name)));
		if (cameras.Any (camera => camera.name == "playScreenCam")) {
			// Tiles are named "row-column", and the board prints from row 12 at the top down to
			// row 1, six columns per row.
			for (int row = 12; row >= 1; row--)
				Console.WriteLine (row.ToString ().PadLeft (2) + " | " + string.Join (" ", Enumerable.Range (0, 6).Select (column => Cell (row + "-" + column))));
			Console.WriteLine ("score: " + Digits (shown, "score"));
		}
		if (cameras.Any (camera => camera.name == "resultScreenCam")) {
			Console.WriteLine ("result: " + GameObject.Find ("result").GetComponent<SpriteRenderer> ().sprite);
			Console.WriteLine ("lbYourScore: " + Digits (shown, "result"));
		}
		foreach (GameObject go in shown) {
			Text text = go.GetComponent<Text> ();
			if (text != null && text.text != string.Empty)
				Console.WriteLine (go.name + ": " + text.text.Replace ("\n", " "));
			if (go.name.StartsWith ("tweak"))
				Console.WriteLine (go.name + ": " + go.GetComponent<SpriteRenderer> ().sprite);
			if (go.name == "tutorial(Clone)" || go.name == "Review(Clone)")
				Console.WriteLine ("shown: " + go.name);
		}
	}

	static string Cell (string name)
	{
		GameObject tile = GameObject.FindGameObjectsWithTag ("Tile").FirstOrDefault (go => go.name == name);
		// Takes the character at index 5 of the sprite name, so "icon03" prints as "3"; an empty
		// cell prints ".".
		return tile == null ? "." : tile.GetComponent<SpriteRenderer> ().sprite.name.Substring (5, 1);
	}

	static string Digits (GameObject[] shown, string prefix)
	{
		// Matches names made of the prefix, one character and "(Clone)": "score2(Clone)" is 5 + 8
		// = 13 long. The character right after the prefix is the digit, and ordering by x reads
		// the digits left to right.
		return string.Concat (shown.Where (go => go.name.Length == prefix.Length + 8 && go.name.StartsWith (prefix) && go.name.EndsWith ("(Clone)"))
			.OrderBy (go => go.transform.position.x).Select (go => go.name [prefix.Length]));
	}
}
