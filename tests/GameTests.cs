/*
 * Drives whole scenes through Game: objects are clicked by name, game time is advanced with Run,
 * and the tests check camera visibility, model fields, PlayerPrefs and the printed output. Boards
 * are set with Game.Board, and most taps are followed by a raised row from below. The grid has
 * twelve rows, and a stack reaching the top row ends the game.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	static string Sprite (string name)
	{
		return GameObject.Find (name).GetComponent<SpriteRenderer> ().sprite.name;
	}

	static string Text (string name)
	{
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	static void GameOver (Game game)
	{
		// Column 0 holds eleven tiles with no joined pair. Tapping the lone 4 at 1-2 scores 1, and
		// the raised row lifts the stack to row 12, which ends the game.
		game.Board ("1.....", "2.....", "1.....", "2.....", "1.....", "2.....", "1.....", "2.....", "1.....", "2.....", "3.4...");
		game.Click ("1-2");
		Assert.True (game.Shows ("resultScreenCam"));
	}

	[Fact]
	public void LaunchLoadsPlaySceneOnTheStartScreenWithSavedSettingsAndFirstTutorial ()
	{
		// The prefs file starts with music muted, which the tweak button sprites and the silent
		// music manager reflect.
		using (Game game = new Game ("StartScene", "isMusicMuted=1")) {
			// On the first launch the start button opens the tutorial, so the start screen stays
			// shown and the counter becomes 1.
			game.Click ("startButton");
			Assert.True (game.Shows ("startScreenCam"));
			Assert.False (game.Shows ("playScreenCam"));
			Assert.Equal (1, PlayerPrefs.GetInt ("gameStartCounter"));
			Assert.NotNull (GameObject.Find ("/PlayScreen/tutorial(Clone)"));
			Assert.Equal ("off", Sprite ("tweakMusicBtn"));
			Assert.Equal ("on", Sprite ("tweakSoundBtn"));
			Assert.False (GameObject.Find ("musicManager").GetComponent<AudioSource> ().isPlaying);
		}
	}

	[Fact]
	public void TapBreaksItsGroupScoresItDropsTheTilesAboveAndRaisesARow ()
	{
		using (Game game = new Game ()) {
			game.Play ();
			Assert.Contains ("musicManager plays music2", game.output.ToString ());
			// Row 1 starts "113423", so tapping 1-0 breaks the two joined 1s for 2 points.
			game.Board ("234234", "342342", "113423");
			Assert.True (UnityPlayer.Click (GameObject.Find ("1-0")));
			// 72 frames of 1/240 second make 0.3 seconds, which is mid-animation, while the
			// "removed" object still exists.
			for (int frame = 0; frame < 72; frame++)
				UnityPlayer.Frame (1 / 240f);
			Assert.NotNull (GameObject.Find ("removed"));
			UnityPlayer.Run (2);
			Assert.Equal (2, game.screen.playingModel.point);
			Assert.NotNull (GameObject.Find ("score2(Clone)"));
			Assert.Contains ("plays once breakBlockLow", game.output.ToString ());
			// Column 0 was 3 over 2 over 1. With the 1 gone, the tiles drop to rows 1 and 2, and
			// the new row lifts them to rows 2 and 3.
			Assert.Equal ("3", game.Kind (2, 0));
			Assert.Equal ("2", game.Kind (3, 0));
			Assert.Equal (".", game.Kind (4, 0));
			// Column 1 drops 4 from row 2 to row 1, and the raised row lifts it back to 2-1. The
			// tile view's sprite follows the model.
			Assert.Equal ("icon04", GameObject.Find ("2-1").GetComponent<TileView> ().spriteName);
			Assert.All (Enumerable.Range (0, 6), column => Assert.NotEqual (".", game.Kind (1, column)));
		}
	}

	[Fact]
	public void AlertSoundsWhenTheStackRisesToTheRowBelowTheTop ()
	{
		using (Game game = new Game ()) {
			game.Play ();
			// Ten rows plus the raised row reach row 11, the row below the top. The alert sounds
			// but the game goes on.
			game.Board ("2.....", "1.....", "2.....", "1.....", "2.....", "1.....", "2.....", "1.....", "2.....", "3.4...");
			game.Click ("1-2");
			Assert.Contains ("plays once alert", game.output.ToString ());
			Assert.False (game.Shows ("resultScreenCam"));
		}
	}

	[Fact]
	public void ADropThatLinesUpThreeBreaksThemAsACombo ()
	{
		using (Game game = new Game ()) {
			game.Play ();
			// Tapping the lone 3 at 1-0 drops the 2 into row 1, which lines up 2, 2, 2. That
			// scores 1 for the tap and 3 for the combo.
			game.Board ("4.....", "2.....", "3224..");
			game.Click ("1-0");
			Assert.Equal (4, game.screen.playingModel.point);
			Assert.Contains ("plays once combocrash", game.output.ToString ());
			Assert.Equal ("4", game.Kind (2, 0));
			Assert.Equal (".", game.Kind (2, 1));
		}
	}

	[Fact]
	public void StopPowerRaisesNoRowAfterItsBreakAndADroppedTileBreaksWhereItStands ()
	{
		using (Game game = new Game ()) {
			game.Play ();
			// Column 0 holds 2 over 1 over 3. With stop on, tapping the 1 raises no row, so the 2
			// stays at 2-0 and 1-1 stays empty.
			game.Board ("2.....", "1.....", "3.....");
			game.Click ("stopButton");
			Assert.Contains ("plays once abilitystop", game.output.ToString ());
			game.Click ("2-0");
			Assert.Equal ("2", game.Kind (2, 0));
			Assert.Equal (".", game.Kind (1, 1));
			// Tapping the dropped 2 where it now stands brings the total to 2 points.
			game.Click ("2-0");
			Assert.Equal (2, game.screen.playingModel.point);
			game.Click ("stopButton");
			Assert.False (game.screen.playingModel.isStop);
		}
	}

	[Fact]
	public void LineBreakPowerClearsTheBottomThreeRowsOnce ()
	{
		using (Game game = new Game ()) {
			game.Play ();
			// The bottom three rows hold 18 tiles, worth 18 points. Row 4 then drops to row 1, and
			// the raised row lifts it to row 2.
			game.Board ("123412", "234123", "341234", "412341");
			game.Click ("lineBreakButton");
			Assert.Equal (18, game.screen.playingModel.point);
			Assert.Contains ("plays once ability3rows", game.output.ToString ());
			Assert.Equal ("1", game.Kind (2, 0));
			Assert.Equal (".", game.Kind (3, 0));
			Assert.False (game.screen.playingModel.isLineBreak);
			// The power is spent, so a second press adds no points.
			game.Click ("lineBreakButton");
			Assert.Equal (18, game.screen.playingModel.point);
		}
	}

	[Fact]
	public void TargetPowerBreaksEveryTileOfTheTappedKind ()
	{
		using (Game game = new Game ()) {
			game.Play ();
			// Tile 1-0 is a 4, and the board holds four 4s, giving 4 points. Column 0's 1 drops to
			// row 1 and is lifted back to row 2.
			game.Board ("4.4...", "1213..", "4.2.4.");
			game.Click ("targetButton");
			Assert.Contains ("plays once target", game.output.ToString ());
			game.Click ("1-0");
			Assert.Equal (4, game.screen.playingModel.point);
			Assert.False (game.screen.playingModel.isTarget);
			Assert.Equal ("1", game.Kind (2, 0));
		}
	}

	[Fact]
	public void PauseStopsTapsAndResumesRetriesOrGoesBackToTheMenu ()
	{
		using (Game game = new Game ()) {
			game.Play ();
			game.Click ("pauseButton");
			Assert.True (game.Shows ("pauseScreenCam"));
			// A tap while paused scores nothing.
			game.Click ("1-0");
			Assert.Equal (0, game.screen.playingModel.point);
			game.Click ("resumeBtnFromPauseScreen");
			Assert.False (game.Shows ("pauseScreenCam"));
			game.Click ("1-0");
			Assert.NotEqual (0, game.screen.playingModel.point);

			// Pausing the app opens the same pause screen as the button.
			UnityPlayer.PauseApp ();
			Assert.True (game.Shows ("pauseScreenCam"));
			game.Click ("retryBtnFromPauseScreen");
			Assert.Equal (0, game.screen.playingModel.point);
			Assert.True (game.Shows ("playScreenCam"));
			Assert.False (game.Shows ("pauseScreenCam"));

			game.Click ("pauseButton");
			game.Click ("backBtnFromPauseScreen");
			Assert.True (game.Shows ("startScreenCam"));
			Assert.Contains ("[ad] banner shown", game.output.ToString ());
		}
	}

	[Fact]
	public void GameOverShowsTheResultSavesTheScoresAndPromptsAReviewOnTheThirdLaunch ()
	{
		// A counter of 2 makes this the third launch. A score of 1 leaves the high score of 5 in
		// place and replaces the 0 at the end of the list.
		using (Game game = new Game ("PlayScene", "gameStartCounter=2", "score=5", "ListScore=5,4,3,2,0")) {
			game.Play ();
			GameOver (game);
			Assert.Equal ("gameover", game.screen.result.sprite.name);
			Assert.False (game.screen.nextMissionBtn.activeInHierarchy);
			Assert.NotNull (GameObject.Find ("result1(Clone)"));
			Assert.Equal (5, PlayerPrefs.GetInt ("score"));
			Assert.Equal (1, PlayerPrefs.GetInt ("LastScore"));
			Assert.Equal ("5,4,3,2,1", PlayerPrefs.GetString ("ListScore"));
			Assert.NotNull (GameObject.Find ("/ResultScreen/Review(Clone)"));
			// After the review prompt the counter is set to -1.
			Assert.Equal (-1, PlayerPrefs.GetInt ("gameStartCounter"));

			game.Click ("retryBtn");
			Assert.True (game.Shows ("playScreenCam"));
			Assert.False (game.Shows ("resultScreenCam"));
			GameOver (game);
			game.Click ("backBtnFromResultScreen");
			Assert.True (game.Shows ("startScreenCam"));
		}
	}

	[Fact]
	public void SettingsToggleMusicAndSoundOpenTheLinkLaterAndGoBack ()
	{
		using (Game game = new Game ()) {
			game.Click ("settingFromStartScreenBtn");
			Assert.True (game.Shows ("settingScreenCam"));
			game.Click ("tweakMusicBtn");
			Assert.Equal ("off", Sprite ("tweakMusicBtn"));
			// The music toggle also updates the pause screen's button, which uses its own "mOff"
			// sprite.
			Assert.Equal ("mOff", Sprite ("tweakMusicBtnFromPauseScreen"));
			Assert.Equal (1, PlayerPrefs.GetInt ("isMusicMuted"));
			Assert.Contains ("musicManager pauses music1", game.output.ToString ());
			game.Click ("tweakSoundBtn");
			Assert.Equal ("off", Sprite ("tweakSoundBtn"));
			Assert.Equal (1, PlayerPrefs.GetInt ("isSoundMuted"));
			Assert.False (PlayingModel.isSoundOn);
			// The link opens only after more than one second: nothing is printed at one second,
			// and the line appears after another second.
			game.Click ("openExternalLink", 1);
			Assert.DoesNotContain ("[url]", game.output.ToString ());
			UnityPlayer.Run (1);
			Assert.Contains ("[url] https://games.example/service/#zombi", game.output.ToString ());
			game.Click ("tutorialBtnFromSettingScreen");
			Assert.NotNull (GameObject.Find ("/SettingScreen/tutorial(Clone)"));
			game.Click ("backBtnFromSettingScreen2");
			Assert.True (game.Shows ("startScreenCam"));
		}
	}

	[Fact]
	public void RankingsShowTheLocalTopFiveAndTheFacebookFriendsAfterLogin ()
	{
		// The local top five is read from ListScore.
		using (Game game = new Game ("PlayScene", "ListScore=9,7,5,3,1", "score=9")) {
			game.Click ("fbRankFromStartScreenBtn");
			Assert.True (game.Shows ("fbRankScreenCam"));
			Assert.Equal (new[] { "9", "7", "5", "3", "1" }, Enumerable.Range (1, 5).Select (i => Text ("score" + i)));

			// The first press waits seven seconds and hides the local list; the second waits
			// twelve and fills one friend row from the saved high score.
			game.Click ("ButtonRankFacebook", 7);
			Assert.Null (GameObject.Find ("RankLocal"));
			game.Click ("ButtonRankFacebook", 12);
			Assert.Equal ("Player", Text ("fbName1"));
			Assert.Equal ("9", Text ("fbScore1"));
			Assert.Equal (string.Empty, Text ("fbName2"));
			FacebookRanking ranking = GameObject.Find ("RankFb").GetComponent<FacebookRanking> ();
			// Slot 2 is given slot 1's avatar before two fetches. The checks then expect slot 1
			// reset to "blank" and slot 2 cleared.
			GameObject.Find ("fbAvatar2").GetComponent<Image> ().sprite = GameObject.Find ("fbAvatar1").GetComponent<Image> ().sprite;
			ranking.GetListScore ();
			ranking.GetListScore ();
			UnityPlayer.Run (0.1f);
			Assert.Equal ("blank", GameObject.Find ("fbAvatar1").GetComponent<Image> ().sprite.name);
			Assert.Null (GameObject.Find ("fbAvatar2").GetComponent<Image> ().sprite);

			game.Click ("ButtonRankLocal");
			Assert.NotNull (GameObject.Find ("RankLocal"));
			game.Click ("backBtnFromFbRankScreen");
			Assert.True (game.Shows ("startScreenCam"));
		}
	}

	[Fact]
	public void MissionClearedByBreakingItsTargetsThenTheNextMissionStarts ()
	{
		using (Game game = new Game ()) {
			game.Click ("MissionFromStartScreenBtn");
			Assert.True (game.Shows ("missionScreenCam"));
			game.Click ("mission1");
			Assert.Equal ("MISSION 1", Text ("missionTitleText"));
			Assert.Equal ("10", Text ("target1Text"));
			Assert.Equal ("icon01", GameObject.Find ("target1Image").GetComponent<Image> ().sprite.name);
			// Tapping 2-0 takes the four 1s of row 2 and the 1 at 1-1, five in all, so the target
			// of 10 drops to 5.
			game.Board ("3434..", "1111..", "2122..");
			game.Click ("2-0");
			Assert.Equal ("5", Text ("target1Text"));
			// Ten joined 1s cover the remaining 5, which clears the mission.
			game.Board ("111111", "111122");
			game.Click ("1-0");
			Assert.True (game.Shows ("resultScreenCam"));
			Assert.Equal ("clear", game.screen.result.sprite.name);
			Assert.True (game.screen.nextMissionBtn.activeInHierarchy);
			Assert.Contains ("plays once mission_clear_melody", game.output.ToString ());

			game.Click ("nextMissionBtn");
			Assert.Equal ("MISSION 2", Text ("missionTitleText"));
			Assert.Equal ("8", Text ("target2Text"));
		}
	}

	[Fact]
	public void MissionFailsWhenItsClockRunsOutButNotWhilePaused ()
	{
		using (Game game = new Game ()) {
			game.Click ("MissionFromStartScreenBtn");
			game.Click ("mission1");
			// Sixty paused seconds leave the clock running; sixty more after resume end the
			// mission, and the timer shows 0.
			game.Click ("pauseButton", 60);
			Assert.False (game.Shows ("resultScreenCam"));
			game.Click ("resumeBtnFromPauseScreen", 60);
			Assert.True (game.Shows ("resultScreenCam"));
			Assert.Equal ("failed", game.screen.result.sprite.name);
			Assert.Equal ("0", Text ("timerText"));
		}
	}

	[Fact]
	public void ComboTilesCountForTheComboTarget ()
	{
		using (Game game = new Game ()) {
			game.Click ("MissionFromStartScreenBtn");
			game.Click ("mission3");
			Assert.Equal ("6", Text ("target1Text"));
			// This is the combo board again: the three 2s of the combo cut the first target from 6
			// to 3, and the second target is untouched.
			game.Board ("4.....", "2.....", "3224..");
			game.Click ("1-0");
			Assert.Equal ("3", Text ("target1Text"));
			Assert.Equal ("10", Text ("target2Text"));
		}
	}

	[Fact]
	public void ShareFromTheResultScreenToFacebookTwitterAndLine ()
	{
		// A finished earlier game that opened the tweet box comes first. The Single check then
		// shows this game posts exactly one tweet line.
		using (Game earlier = new Game ()) {
			earlier.Play ();
			GameOver (earlier);
			earlier.Click ("shareTwitter");
		}
		using (Game game = new Game ()) {
			game.Play ();
			GameOver (game);
			game.Click ("shareFacebook");
			game.Click ("shareFacebook");
			Assert.Contains ("[facebook] share: I just got 1 points in my last play of Zombie Neko! My highest score is 1!", game.output.ToString ());

			game.Click ("shareTwitter");
			Assert.StartsWith ("I just got 1 points", Text ("twitterBox/label"));
			game.Click ("twitterBox/Image/OK", 0.5f);
			Assert.Contains ("[twitter] tweet: I just got 1 points in my last play of Zombie Neko! My highest score is 1! http://app.example/share @example_game", game.output.ToString ());
			Assert.Single (game.output.ToString ().Split (Environment.NewLine), line => line.StartsWith ("[twitter] tweet: "));
			// The OK button is clicked again only if the box is still open after the first click.
			if (GameObject.Find ("twitterBox/Image/OK") != null)
				game.Click ("twitterBox/Image/OK", 0.5f);
			Assert.StartsWith ("Twitterにツイートを投稿しました。", Text ("twitterBox/label"));
			UnityPlayer.Run (2);
			Assert.Null (GameObject.Find ("twitterBox"));

			// The language variable switches the share text, and the finally block clears it for
			// later tests.
			Environment.SetEnvironmentVariable ("UNITY_LANGUAGE", "Japanese");
			try {
				game.Click ("shareLINE");
				Assert.StartsWith ("今回ゾンビ猫で1点取ったよ！", Text ("LINEBox/label"));
				game.Click ("LINEBox/OK");
				Assert.Contains ("[url] http://line.me/R/msg/text/" + Uri.EscapeDataString ("今回ゾンビ猫で1点取ったよ！ハイスコアは1だよ！ http://app.example/share"), game.output.ToString ());
				Assert.Null (GameObject.Find ("LINEBox"));
				Assert.False (PlayingModel.windowPopped);
			} finally {
				Environment.SetEnvironmentVariable ("UNITY_LANGUAGE", null);
			}
		}
	}

	[Fact]
	public void BannerShowsOnTheMenuAndHidesInPlay ()
	{
		using (Game game = new Game ()) {
			UnityPlayer.Run (2);
			Assert.Contains ("[ad] banner shown", game.output.ToString ());
			// Clearing the output leaves only what play prints, so a banner shown before play
			// cannot satisfy the checks.
			game.output.GetStringBuilder ().Clear ();
			game.Play ();
			Assert.Contains ("[ad] banner hidden", game.output.ToString ());
			Assert.DoesNotContain ("[ad] banner shown", game.output.ToString ());
		}
	}

	[Fact]
	public void RatioAdapterLetterboxesTallScreensAndPillarboxesWideOnes ()
	{
		try {
			// A screen height of 1600 gives bands above and below the camera, and 640 gives bands
			// left and right. The variable is cleared afterwards.
			Environment.SetEnvironmentVariable ("UNITY_SCREEN_HEIGHT", "1600");
			using (new Game ())
				Assert.Equal (new Rect (0, 0.1f, 1, 0.8f).ToString (), Camera.main.rect.ToString ());
			Environment.SetEnvironmentVariable ("UNITY_SCREEN_HEIGHT", "640");
			using (new Game ())
				Assert.Equal (new Rect (0.25f, 0, 0.5f, 1).ToString (), Camera.main.rect.ToString ());
		} finally {
			Environment.SetEnvironmentVariable ("UNITY_SCREEN_HEIGHT", null);
		}
	}

	[Fact]
	public void EscapeQuits ()
	{
		using (new Game ()) {
			UnityPlayer.PressKey (KeyCode.Escape);
			UnityPlayer.Frame (0.1f);
			Assert.True (UnityPlayer.quit);
			// quit is static and is reset so that later games keep running.
			UnityPlayer.quit = false;
		}
	}
}
