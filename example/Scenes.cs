// The start's two scenes, built in code as the Unity editor's StartScene and PlayScene would hold them: each object is named after the field that holds it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Only hands each scene name and its builder method to UnityPlayer; Register itself creates no
	/// objects.
	/// </summary>
	public static void Register ()
	{
		UnityPlayer.RegisterScene (Constants.menuSceneName, BuildStartScene);
		UnityPlayer.RegisterScene (Constants.playSceneName, BuildPlayScene);
	}

	/// <summary>
	/// Creates a named object and, when a parent is given, puts it under that parent; a null parent
	/// leaves it at the scene root.
	/// </summary>
	static GameObject Obj (string name, GameObject parent)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent.transform);
		return go;
	}

	/// <summary>
	/// Builds a screen's root object with a child holding its Camera, whose enabled flag is copied
	/// from enabled. The root comes back through root so the caller can hang the screen's buttons
	/// on it.
	/// </summary>
	static Camera ScreenRoot (string rootName, string cameraName, bool enabled, out GameObject root, GameObject parent = null)
	{
		root = Obj (rootName, parent);
		Camera camera = Obj (cameraName, root).AddComponent<Camera> ();
		camera.enabled = enabled;
		return camera;
	}

	/// <summary>
	/// A world-space button made of a sprite, a circle collider and ButtonScript, with no UI Image,
	/// unlike UIButton.
	/// </summary>
	static GameObject Button (string name, GameObject parent)
	{
		GameObject go = Obj (name, parent);
		go.AddComponent<SpriteRenderer> ();
		go.AddComponent<CircleCollider2D> ();
		go.AddComponent<ButtonScript> ();
		return go;
	}

	/// <summary>
	/// A canvas button whose click is routed through UnityPlayer.OnClick. The click data is
	/// dropped, so any parameterless action can be bound.
	/// </summary>
	static GameObject UIButton (string name, GameObject parent, System.Action action)
	{
		GameObject go = Obj (name, parent);
		go.AddComponent<Image> ();
		go.AddComponent<ButtonTinter> ();
		UnityPlayer.OnClick (go, data => action ());
		return go;
	}

	static Text Label (string name, GameObject parent)
	{
		return Obj (name, parent).AddComponent<Text> ();
	}

	/// <summary>
	/// An AudioClip that carries only a name.
	/// </summary>
	static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// Names the clips by index, so Clips ("breakBlockLow1", 6) gives breakBlockLow1[0] through
	/// breakBlockLow1[5].
	/// </summary>
	static AudioClip[] Clips (string name, int count)
	{
		return Enumerable.Range (0, count).Select (i => Clip (name + "[" + i + "]")).ToArray ();
	}

	/// <summary>
	/// Builds an ImageNumber with an anchor child placed at a world position and ten digit prefabs.
	/// Prefix "score" names them score0 to score9, each holding the sprite at number/0 to number/9.
	/// </summary>
	static ImageNumber Digits (string name, string prefix, GameObject parent, Vector3 position)
	{
		GameObject go = Obj (name, parent);
		ImageNumber number = go.AddComponent<ImageNumber> ();
		// The anchor is parented first, so the position set next is taken as a world position.
		number.scoreAnchorPost = Obj (name + "Anchor", go).transform;
		number.scoreAnchorPost.position = position;
		GameObject[] digits = Enumerable.Range (0, 10).Select (i => {
			GameObject digit = UnityPlayer.Prefab (new GameObject (prefix + i));
			digit.AddComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("number/" + i);
			return digit;
		}).ToArray ();
		// Each digit field gets the prefab at its own index.
		number.zero = digits [0];
		number.one = digits [1];
		number.two = digits [2];
		number.three = digits [3];
		number.four = digits [4];
		number.five = digits [5];
		number.six = digits [6];
		number.seven = digits [7];
		number.eight = digits [8];
		number.night = digits [9];
		return number;
	}

	/// <summary>
	/// The menu scene: an enabled camera, and a canvas with a GraphicRaycaster holding the one
	/// start button.
	/// </summary>
	static void BuildStartScene ()
	{
		GameObject root;
		ScreenRoot ("StartScene", "camera", true, out root);
		GameObject canvas = Obj ("Canvas", root);
		canvas.AddComponent<GraphicRaycaster> ();
		// MenuScreen is added to the canvas while the arguments are evaluated, and the button is
		// bound to that instance's loadScene.
		UIButton ("startButton", canvas, canvas.AddComponent<MenuScreen> ().loadScene);
	}

	static void BuildPlayScene ()
	{
		// PlayingScreen and Mission share this object, which Mission's endMission relies on when
		// it looks up PlayingScreen with GetComponent.
		GameObject game = Obj ("PlayingScreen", null);
		PlayingScreen screen = game.AddComponent<PlayingScreen> ();
		Mission mission = game.AddComponent<Mission> ();

		GameObject play, start, setting, rank, missionRoot, pause, result;
		// Seven screen roots are built; only the play and start cameras begin enabled.
		screen.playScreenCam = ScreenRoot ("PlayScreen", "playScreenCam", true, out play);
		// The MainCamera tag is the one Unity's Camera.main looks for.
		screen.playScreenCam.gameObject.tag = "MainCamera";
		screen.playScreenCam.gameObject.AddComponent<RatioAdapter> ();
		screen.startScreenCam = ScreenRoot ("StartScreen", "startScreenCam", true, out start);
		screen.startScreenView = start;
		screen.settingScreenCam = ScreenRoot ("SettingScreen", "settingScreenCam", false, out setting);
		screen.fbRankScreenCam = ScreenRoot ("RankScreen", "fbRankScreenCam", false, out rank);
		// The mission screen hangs under the rank screen's root and starts inactive.
		screen.missionScreenCam = ScreenRoot ("MissionScreen", "missionScreenCam", false, out missionRoot, rank);
		missionRoot.SetActive (false);
		screen.pauseScreenCam = ScreenRoot ("PauseScreen", "pauseScreenCam", false, out pause);
		screen.resultScreenCam = ScreenRoot ("ResultScreen", "resultScreenCam", false, out result);

		// A bare object that carries only the anchor tag.
		Obj ("anchor", null).tag = "anchor";
		// The tile is made a prefab with its tag and the four components every tile copy needs,
		// and is handed to PlayingScreen.
		GameObject tile = UnityPlayer.Prefab (new GameObject ("tile"));
		tile.tag = "Tile";
		tile.AddComponent<TileView> ();
		tile.AddComponent<SpriteRenderer> ();
		tile.AddComponent<BoxCollider2D> ();
		tile.AddComponent<MoveAndRotation> ();
		screen.tilePrefab = tile;
		screen.tutorialPrefab = UnityPlayer.Prefab (new GameObject ("tutorial"));
		screen.result = Obj ("result", result).AddComponent<SpriteRenderer> ();
		screen.resultText = new[] { "gameover", "clear", "failed" }.Select (name => Resources.Load<Sprite> ("result/" + name)).ToArray ();

		screen.stopButton = Button ("stopButton", play);
		screen.lineBreakButton = Button ("lineBreakButton", play);
		screen.targetButton = Button ("targetButton", play);
		screen.pauseButton = Button ("pauseButton", play);
		screen.scoreView = Digits ("scoreView", "score", play, new Vector3 (-1, 9, 0)).gameObject;
		// Mission's texts and target images live on the play screen. Each image gets an Image
		// component because startMission sets the sprite through GetComponent<Image>.
		mission.missionTitleText = Label ("missionTitleText", play);
		mission.timerText = Label ("timerText", play);
		mission.target1Text = Label ("target1Text", play);
		mission.target2Text = Label ("target2Text", play);
		mission.target1Image = Obj ("target1Image", play);
		mission.target1Image.AddComponent<Image> ();
		mission.target2Image = Obj ("target2Image", play);
		mission.target2Image.AddComponent<Image> ();

		screen.startButton = Button ("startButton", start);
		screen.settingFromStartScreenBtn = Button ("settingFromStartScreenBtn", start);
		screen.fbRankFromStartScreenBtn = Button ("fbRankFromStartScreenBtn", start);
		screen.MissionFromStartScreenBtn = Button ("MissionFromStartScreenBtn", start);
		// Each start-screen button gets its own AudioSource and its own button clip for
		// ButtonSoundFX.
		foreach (GameObject button in new[] { screen.startButton, screen.settingFromStartScreenBtn, screen.fbRankFromStartScreenBtn, screen.MissionFromStartScreenBtn }) {
			button.AddComponent<AudioSource> ();
			button.AddComponent<ButtonSoundFX> ().clip = Clip ("button");
		}

		screen.tweakMusicBtn = Button ("tweakMusicBtn", setting);
		screen.tweakSoundBtn = Button ("tweakSoundBtn", setting);
		screen.openExternalLink = Button ("openExternalLink", setting);
		screen.tutorialBtnFromSettingScreen = Button ("tutorialBtnFromSettingScreen", setting);
		screen.backBtnFromSettingScreen2 = Button ("backBtnFromSettingScreen2", setting);

		screen.backBtnFromFbRankScreen = Button ("backBtnFromFbRankScreen", rank);
		// The local and Facebook ranking panels both start inactive.
		screen.RankLocal = Obj ("RankLocal", rank);
		RankingLocal local = screen.RankLocal.AddComponent<RankingLocal> ();
		screen.RankLocal.SetActive (false);
		GameObject rankFb = Obj ("RankFb", rank);
		FacebookRanking facebook = rankFb.AddComponent<FacebookRanking> ();
		rankFb.SetActive (false);
		Text notify = Label ("txtNotify", rank);
		facebook.txtNotify = notify;
		// Builds five rows, with i running from 1 to 5. Row i lands at index i - 1 in every list,
		// so the four lists stay parallel, and each avatar gets a frame child.
		for (int i = 1; i <= 5; i++) {
			local.lstscore.Add (Label ("score" + i, screen.RankLocal));
			local.lstName.Add (Label ("name" + i, screen.RankLocal));
			facebook.listText.Add (Label ("fbName" + i, rankFb));
			facebook.listTextScore.Add (Label ("fbScore" + i, rankFb));
			Image avatar = Obj ("fbAvatar" + i, rankFb).AddComponent<Image> ();
			Obj ("frame", avatar.gameObject);
			facebook.listAvatar.Add (avatar);
		}
		// Two tab buttons share the same component and are told apart only by IsLocal. Both point
		// at the same two panels and at the notice label that FacebookRanking also uses.
		foreach (bool isLocal in new[] { true, false }) {
			GameObject tab = Obj (isLocal ? "ButtonRankLocal" : "ButtonRankFacebook", rank);
			tab.AddComponent<SpriteRenderer> ();
			tab.AddComponent<BoxCollider2D> ();
			ButtonRankLocal button = tab.AddComponent<ButtonRankLocal> ();
			button.IsLocal = isLocal;
			button.RankLocal = screen.RankLocal;
			button.RankFb = rankFb;
			button.txtNotify = notify;
		}
		GameObject missionCanvas = Obj ("MissionButtons", missionRoot);
		// The mission canvas's raycaster starts disabled.
		screen.MissionButtons = missionCanvas.AddComponent<GraphicRaycaster> ();
		screen.MissionButtons.enabled = false;
		// Creates one button per entry of Mission.missions, named mission1, mission2 and so on.
		// index copies i because a for-loop variable is shared by every lambda; capturing i
		// directly would make all three buttons call startMission (3) once the loop ends.
		for (int i = 0; i < Mission.missions.Length; i++) {
			int index = i;
			UIButton ("mission" + (i + 1), missionCanvas, () => screen.startMission (index));
		}

		screen.retryBtnFromPauseScreen = Button ("retryBtnFromPauseScreen", pause);
		screen.resumeBtnFromPauseScreen = Button ("resumeBtnFromPauseScreen", pause);
		screen.backBtnFromPauseScreen = Button ("backBtnFromPauseScreen", pause);
		screen.tweakSoundBtnFromPauseScreen = Button ("tweakSoundBtnFromPauseScreen", pause);
		screen.tweakMusicBtnFromPauseScreen = Button ("tweakMusicBtnFromPauseScreen", pause);
		screen.tutorialBtnFromPauseScreen = Button ("tutorialBtnFromPauseScreen", pause);

		// The result score uses its own digit prefabs, result0 to result9, anchored at (0, 2, 0).
		screen.lbYourScore = Digits ("lbYourScore", "result", result, new Vector3 (0, 2, 0)).gameObject;
		screen.retryBtn = Button ("retryBtn", result);
		screen.nextMissionBtn = Button ("nextMissionBtn", result);
		screen.backBtnFromResultScreen = Button ("backBtnFromResultScreen", result);
		screen.tutorialBtnFromResultScreen = Button ("tutorialBtnFromResultScreen", result);
		// This canvas holds the Twitter and LINE confirmation boxes. Both start inactive, and
		// every share button below holds a reference to both.
		GameObject shareCanvas = Obj ("Canvas", result);
		shareCanvas.AddComponent<GraphicRaycaster> ();
		GameObject twitterBox = Obj ("twitterBox", shareCanvas);
		Twitterbox twitter = twitterBox.AddComponent<Twitterbox> ();
		twitter.label = Label ("label", twitterBox);
		twitter.mask = Obj ("mask", twitterBox);
		twitter.mask2 = Obj ("mask2", twitterBox);
		GameObject twitterImage = Obj ("Image", twitterBox);
		// Twitterbox's handlers take an argument and are called here with null. Its OK and Cancel
		// buttons sit under its Image child.
		UIButton ("OK", twitterImage, () => twitter.OKClicked (null));
		UIButton ("Cancel", twitterImage, () => twitter.CancelClicked (null));
		twitterBox.SetActive (false);
		GameObject lineBox = Obj ("LINEBox", shareCanvas);
		LINEbox line = lineBox.AddComponent<LINEbox> ();
		line.label = Label ("label", lineBox);
		// LINEbox's handlers take no argument, so they bind directly as method groups, and its
		// buttons sit on the box itself.
		UIButton ("OK", lineBox, line.OKClicked);
		UIButton ("Cancel", lineBox, line.CancelClicked);
		lineBox.SetActive (false);
		// Three share buttons: IsFaceBook is true only for shareFacebook and IsLine only for
		// shareLINE, so shareTwitter has both false.
		foreach (string share in new[] { "shareFacebook", "shareTwitter", "shareLINE" }) {
			GameObject button = Obj (share, result);
			button.AddComponent<SpriteRenderer> ();
			button.AddComponent<BoxCollider2D> ();
			ShareGame shareGame = button.AddComponent<ShareGame> ();
			shareGame.IsFaceBook = share == "shareFacebook";
			shareGame.IsLine = share == "shareLINE";
			shareGame.twitterBox = twitterBox;
			shareGame.LINEBox = lineBox;
		}

		// The music and sound managers sit at the scene root, each with an AudioSource beside its
		// manager component.
		screen.musicManager = Obj ("musicManager", null);
		screen.musicManager.AddComponent<AudioSource> ();
		MusicManager music = screen.musicManager.AddComponent<MusicManager> ();
		music.music1 = Clip ("music1");
		music.music2 = Clip ("music2");
		screen.soundManagar = Obj ("soundManagar", null);
		screen.soundManagar.AddComponent<AudioSource> ();
		SoundFXManager sound = screen.soundManagar.AddComponent<SoundFXManager> ();
		// Four effects get a one-clip array, while each breakBlock set below gets six clips.
		sound.target = Clips ("target", 1);
		sound.ability3rows = Clips ("ability3rows", 1);
		sound.abilitystop = Clips ("abilitystop", 1);
		sound.gameover = Clips ("gameover", 1);
		sound.alert = Clip ("alert");
		sound.blockcrash = Clip ("blockcrash");
		sound.combocrash = Clip ("combocrash");
		sound.combocrash2 = Clip ("combocrash2");
		sound.mission_clear_melody = Clip ("mission_clear_melody");
		sound.turnSoundClip = Clip ("turnSoundClip");
		sound.breakBlockLow1 = Clips ("breakBlockLow1", 6);
		sound.breakBlockLow2 = Clips ("breakBlockLow2", 6);
		sound.breakBlockMedium1 = Clips ("breakBlockMedium1", 6);
		sound.breakBlockMedium2 = Clips ("breakBlockMedium2", 6);
		sound.breakBlockHigh1 = Clips ("breakBlockHigh1", 6);
		sound.breakBlockHigh2 = Clips ("breakBlockHigh2", 6);
		screen.adsManager = Obj ("adsManager", null).AddComponent<AdsManager> ();
	}
}
