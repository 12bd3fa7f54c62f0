/*
 * Runs the on-screen side of a tile-breaking puzzle game. It builds one sprite GameObject per cell
 * of a PlayingModel grid and binds every button to a Controller that shares that model. It
 * switches screens by turning cameras on and off. Model events come back through OnPlayingAction,
 * OnSelectedTiles and OnChangedTiles, which play sounds, animate, rebuild or move tile views, then
 * return control to the Controller through addPoint, removeTiles, checkAutoBreakTile and
 * spawnAndElevate. Tile views are found by their "row-column" name, so a view must be renamed
 * whenever its tile changes row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Sound and music on/off state is kept in static PlayingModel flags and mirrored to PlayerPrefs,
/// where 0 means on and 1 means muted.
/// </summary>
public class PlayingScreen : MonoBehaviour {
	public GameObject tutorialBtnFromPauseScreen;
	public GameObject tutorialBtnFromResultScreen;
	public GameObject musicManager;
	public GameObject soundManagar;
	public GameObject tilePrefab;
	public GameObject stopButton;
	public GameObject lineBreakButton;
	public GameObject targetButton;
	public GameObject scoreView;
	public GameObject pauseButton;
	
	public Camera playScreenCam; 
	public Camera startScreenCam;
	public Camera resultScreenCam;
	public Camera settingScreenCam;
	public Camera fbRankScreenCam;
	public Camera pauseScreenCam;
	public Camera missionScreenCam;
	
	public GameObject startScreenView;
	public GameObject startButton;
	public GameObject settingFromStartScreenBtn;
	public GameObject fbRankFromStartScreenBtn;
	public GameObject MissionFromStartScreenBtn;
	public GraphicRaycaster MissionButtons;
	public GameObject tweakMusicBtn;
	public GameObject tweakSoundBtn;
	public GameObject openExternalLink;
	
	public GameObject tutorialPrefab;

	public GameObject tutorialBtnFromSettingScreen;
	public GameObject backBtnFromSettingScreen2;
	public GameObject backBtnFromFbRankScreen;
	public GameObject RankLocal;

	public GameObject lbYourScore;
	public GameObject retryBtn;
	public GameObject nextMissionBtn;
	public GameObject backBtnFromResultScreen;
	
	public GameObject retryBtnFromPauseScreen;
	public GameObject resumeBtnFromPauseScreen;
	public GameObject backBtnFromPauseScreen;
	
	public GameObject tweakSoundBtnFromPauseScreen;
	public GameObject tweakMusicBtnFromPauseScreen;

	public AdsManager adsManager;
	public PlayingModel playingModel;
	/// <summary>
	/// Private and replaced, together with playingModel, on every resetGAME, so button delegates
	/// must be rebound after each replacement, which initialize does.
	/// </summary>
	private Controller controller;

	/// <summary>
	/// World position of the main camera's bottom-left viewport corner at its near clip plane,
	/// computed once in Awake.
	/// </summary>
	public Vector3 anchorPoint;

	public SpriteRenderer result;
	/// <summary>
	/// Indexed by endgame: 0 for a free-play game over, 1 for a cleared mission, 2 for a failed
	/// mission, so it needs at least three entries.
	/// </summary>
	public Sprite[] resultText;

	private Mission mission;

	/// <summary>
	/// Launch count from PlayerPrefs. The value -1 marks that the review prompt has been shown, and
	/// from then on the count no longer advances.
	/// </summary>
	private int gameStartCounter;
	/// <summary>
	/// Counts calls to newShowGameOver and wraps back to 0 on reaching maxLosses.
	/// </summary>
	private int losses;
	private int maxLosses = 2;

	/// <summary>
	/// The model and controller must exist before initialize, because initialize binds buttons and
	/// model events to them.
	/// </summary>
	void Awake () { 
		mission = GetComponent <Mission> ();

		setupAnchorPoint ();
		
		Application.targetFrameRate = 1000;
		playingModel = new PlayingModel ();
		controller = new Controller (playingModel, this);
		
		initialize ();
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so on a first launch the counter goes from 0
	/// to 1 and the tutorial is shown. A stored -1 stays -1.
	/// </summary>
	void Start () {     
		setUpInApp();
		gameStartCounter = PlayerPrefs.GetInt ("gameStartCounter");
		if (gameStartCounter != -1) {
			// The compound assignment inside the argument also updates the field that endgame
			// later reads.
			PlayerPrefs.SetInt ("gameStartCounter", gameStartCounter += 1);
		}

		if (gameStartCounter == 1) {
			Transform parent = transform.Find ("/PlayScreen");
			// The tutorial is attached under the root object found at the absolute path
			// "/PlayScreen".
			GameObject tutorials = (GameObject)Instantiate (tutorialPrefab);
			tutorials.transform.SetParent (parent);
		}

		// Missing keys read as 0, so sound and music default to on.
		PlayingModel.isMusicOn = PlayerPrefs.GetInt ("isMusicMuted") == 0;
		PlayingModel.isSoundOn = PlayerPrefs.GetInt ("isSoundMuted") == 0;

		// Both calls refresh the icons from the flags just loaded, write the prefs back and apply
		// the state to the audio managers.
		changeSound2 ();
		changeMusic ();
    }
	
	public void setUpInApp() {
	}
	
	/// <summary>
	/// Runs every frame, so this collider state overrides any one-off toggle made elsewhere, such
	/// as in doPauseScreen or resume, by the next frame.
	/// </summary>
	void Update () {
		if (Input.GetKey (KeyCode.Escape)) {
			Application.Quit();
		}
		
		// The power buttons accept clicks only while powerClickAble is set and the pause camera is
		// off.
		if (powerClickAble && !pauseScreenCam.enabled) {
			stopButton.GetComponent<CircleCollider2D> ().enabled = true;
			lineBreakButton.GetComponent<CircleCollider2D> ().enabled = true;
			targetButton.GetComponent<CircleCollider2D> ().enabled = true;
		} else {
			stopButton.GetComponent<CircleCollider2D> ().enabled = false;
			lineBreakButton.GetComponent<CircleCollider2D> ().enabled = false;
			targetButton.GetComponent<CircleCollider2D> ().enabled = false;
		}
	}

	/// <summary>
	/// Read by Update each frame; set back to true by the POWER_ENABLE action.
	/// </summary>
	public bool powerClickAble = true;
	
	/// <summary>
	/// Creates a view for every cell from fixedRow up to rowNum, reading each model tile without a
	/// null check, so every cell in that range must hold a tile. For example, the tile at row 3,
	/// column 2 gets the name "3-2".
	/// </summary>
	public void reset () {
		for (int row = playingModel.fixedRow; row < playingModel.rowNum; row++) {
			for (int column = 0; column < playingModel.columnNum; column++) {
				GameObject tile = (GameObject)Instantiate(tilePrefab);
				tile.GetComponent<TileView>().setSprite(row, column, playingModel.tiles[row, column].name);
				tile.name = playingModel.tiles[row, column].row + "-" + (playingModel.tiles[row, column].column);
				// Each view reports clicks to controller.selectTile.
				tile.GetComponent<TileView>().selectedTileHandle = new SelectedTile(controller.selectTile);
			}
		}
	}
	
	/// <summary>
	/// Opens the external page in the system browser. It is reached through Invoke by name, 1.5
	/// seconds after the button is clicked.
	/// </summary>
	public void openExternalLinkClick() {
		Application.OpenURL("https://games.example/service/#zombi");
	}
	
	/// <summary>
	/// Called from Awake, resetGAME and resetGame. It rebuilds the tile views, clears the three
	/// power flags, makes the power buttons clickable with their default sprites, and zeroes the
	/// score display.
	/// </summary>
	public void initialize () {		
		reset ();

		// goToPlay turns the play camera on. Until then the board stays hidden.
		playScreenCam.enabled = false;
		
		playingModel.isStop = false;
		playingModel.isLineBreak = false;
		playingModel.isAutoBreak = false;
		
		stopButton.GetComponent<ButtonScript>().setClickAble(true);
		stopButton.GetComponent<ButtonScript>().enableStopBreak = true;
		stopButton.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("icon/play05");
		
		lineBreakButton.GetComponent<ButtonScript>().setClickAble(true);
		lineBreakButton.GetComponent<ButtonScript>().enableLineBreak = true;
		lineBreakButton.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("icon/play04");

		targetButton.GetComponent<ButtonScript>().setClickAble(true);
		targetButton.GetComponent<ButtonScript>().enableTargetBreak = true;
		targetButton.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("icon/play03");
		
		scoreView.GetComponent<ImageNumber>().parseInt(0);

		// Assigning click replaces any earlier delegate, so each call rebinds the buttons to the
		// current controller.
		stopButton.GetComponent<ButtonScript> ().click = new MouseClick (controller.stopAction);
		lineBreakButton.GetComponent<ButtonScript> ().click = new MouseClick (controller.activeLineBtn);
		targetButton.GetComponent<ButtonScript> ().click = new MouseClick (controller.targetAction);
		pauseButton.GetComponent<ButtonScript> ().click = new MouseClick (controller.pause);

		startButton.GetComponent<ButtonScript> ().click = new MouseClick (controller.goPlayScreen);
        
		settingFromStartScreenBtn.GetComponent<ButtonScript> ().click = new MouseClick (controller.showSettingScreen);

		fbRankFromStartScreenBtn.GetComponent<ButtonScript> ().click = new MouseClick (controller.showFbRankScreen);

		MissionFromStartScreenBtn.GetComponent<ButtonScript>().click = new MouseClick (controller.showMissionScreen);

		tweakMusicBtn.GetComponent<ButtonScript> ().click = new MouseClick (controller.tweakMusic);
		// The sound buttons go through changeSound so that the click sound plays before the
		// toggle.
		tweakSoundBtn.GetComponent<ButtonScript> ().click = new MouseClick (changeSound);

		tweakMusicBtnFromPauseScreen.GetComponent<ButtonScript> ().click = new MouseClick (controller.tweakMusic);
		tweakSoundBtnFromPauseScreen.GetComponent<ButtonScript> ().click = new MouseClick (changeSound);

		openExternalLink.GetComponent<ButtonScript> ().click = new MouseClick (delegate {
			// The string must match the method name exactly, or Invoke finds nothing to call.
			Invoke ("openExternalLinkClick", 1.5f);
		});

		tutorialBtnFromSettingScreen.GetComponent<ButtonScript> ().click = new MouseClick (delegate {
			// Each tutorial instance is parented under its screen's root, found by absolute path,
			// and placed at local z 5.
			Transform parent = transform.Find ("/SettingScreen");
			GameObject tutorials = (GameObject)Instantiate (tutorialPrefab);
			tutorials.transform.SetParent (parent);
			tutorials.transform.localPosition = new Vector3 (0, 0, 5);
		});
		
		tutorialBtnFromPauseScreen.GetComponent<ButtonScript> ().click = new MouseClick (delegate {
			Transform parent = transform.Find ("/PauseScreen");
			GameObject tutorials = (GameObject)Instantiate (tutorialPrefab);
			tutorials.transform.SetParent (parent);
			tutorials.transform.localPosition = new Vector3 (0, 0, 5);
		});

		tutorialBtnFromResultScreen.GetComponent<ButtonScript> ().click = new MouseClick (delegate {
			// No tutorial is opened from the result screen while PlayingModel.windowPopped is set.
			if (!PlayingModel.windowPopped) {
				Transform parent = transform.Find ("/ResultScreen");
				GameObject tutorials = (GameObject)Instantiate (tutorialPrefab);
				tutorials.transform.SetParent (parent);
				tutorials.transform.localPosition = new Vector3 (0, 0, 5);
			}
		});

		backBtnFromSettingScreen2.GetComponent<ButtonScript> ().click = new MouseClick (controller.clickBackFromSetting);

		backBtnFromFbRankScreen.GetComponent<ButtonScript> ().click = new MouseClick (controller.clickBackFromRankScreen);

		retryBtn.GetComponent<ButtonScript> ().click = new MouseClick (controller.retryOnGameOver);

		backBtnFromResultScreen.GetComponent<ButtonScript> ().click = new MouseClick (controller.clickBackFromResult);

		nextMissionBtn.GetComponent<ButtonScript>().click = new MouseClick (delegate {
			musicManager.GetComponent<MusicManager>().ChangeToMusic2();

			controller.nextMissionOnGameOver ();
		});

		retryBtnFromPauseScreen.GetComponent<ButtonScript> ().click = new MouseClick (controller.retryOnPauseScreen);

		resumeBtnFromPauseScreen.GetComponent<ButtonScript> ().click = new MouseClick (controller.resume);

		backBtnFromPauseScreen.GetComponent<ButtonScript> ().click = new MouseClick (controller.newBackToMenu);

		
		// doPauseScreen, newShowGameOver and showGameOver remove the first two handlers, and
		// resume adds them back. playingActionHandler stays subscribed, so screen actions keep
		// arriving.
		playingModel.selectedTilesHandler += new System.EventHandler<CollectedTileEvent> (OnSelectedTiles);

		playingModel.changedTilesHandler += new System.EventHandler<ChangedTiles> (OnChangedTiles);
		playingModel.playingActionHandler += new System.EventHandler<PlayingEvent> (OnPlayingAction);
	}

	/// <summary>
	/// cleanTiles must run while the old model is still in place, because it reads the old grid to
	/// find which views to destroy. The new model and controller are then created and bound before
	/// goToPlay shows the board.
	/// </summary>
	public void resetGAME() {
		cleanTiles ();
		playingModel = new PlayingModel ();
		controller = new Controller (playingModel, this);
		initialize();
		goToPlay();
	}
	
	public void removeAds() {
		controller.removeAds ();
	}
	
	public void buyItem() {
	}
	
	/// <summary>
	/// Routes each model action to its screen, sound or board handler. REMOVED_ADS and unknown
	/// actions do nothing.
	/// </summary>
	public void OnPlayingAction(System.Object sender, PlayingEvent e) {
		switch (e.action) {
		case PlayingAction.ADD_POINT:
			updatePoint(e);
			break;

		case PlayingAction.PAUSE:
			doPauseScreen ();
			break;

		case PlayingAction.RESUME:
			resume ();
			break;
		case PlayingAction.GO_MENU:
			goMenuScreen();
			break;
		case PlayingAction.GO_PLAY:
			goToPlay();
			break;
		case PlayingAction.FUCK:
			resetGame ();
			break;
		case PlayingAction.CHAGNE_MUSIC:
			changeMusic ();
			break;
		case PlayingAction.CHANGE_SOUND:
			changeSound2 ();
			break;
		case PlayingAction.ENDGAME:
			endgameDelay ();
			break;
		case PlayingAction.CLEAN_TILE:
			cleanTiles ();
			// Clearing the tiles also zeroes the score display.
			scoreView.GetComponent<ImageNumber>().parseInt(0);
			break;
		case PlayingAction.GAME_OVER:
			newShowGameOver (e);
			break;
		case PlayingAction.ALERT:
			// The warning sound is suppressed once the game is over.
			if (!playingModel.isGameOver)
				goingLoseNotify ();
			break;
		case PlayingAction.REMOVED_ADS:
			break;
		case PlayingAction.POWER_ENABLE:
			powerClickAble = true;
			break;
		default:
			break;
		}
	}

	public void goingLoseNotify() {
		if (PlayingModel.isSoundOn) {
			soundManagar.GetComponent<SoundFXManager> ().playAlertSound ();
		}
	}

	/// <summary>
	/// Grows the start button to 1.2 times its size over the given duration. iTween then calls
	/// onFinishedScale by name on this object, which starts a new game.
	/// </summary>
	public void scaleStartBtn(float duration) {
		Hashtable args = new Hashtable ();
		args.Add ("time", duration);
		args.Add ("x", 1.2f);
		args.Add ("y", 1.2f);
		args.Add ("oncomplete", "onFinishedScale");
		args.Add ("oncompletetarget", gameObject);
		iTween.ScaleTo (startButton, args);
	}

	/// <summary>
	/// Fades the button to half alpha, then iTween calls callOnFinishFn by name on this object. The
	/// onFinish methods below restore full opacity by setting the material colour back to opaque
	/// white.
	/// </summary>
	public void fadeOutBtn(GameObject button, float duration, string callOnFinishFn) {
		Hashtable args = new Hashtable ();
		args.Add ("time", duration);
		args.Add ("alpha", 0.5f);
		args.Add ("oncomplete", callOnFinishFn);
		args.Add ("oncompletetarget", gameObject);
		iTween.FadeTo (button, args);
	}

	public void playRestoreInAppAudio() {
	}
	
	public void fbRankClickFinish() {
		fbRankFromStartScreenBtn.GetComponent<SpriteRenderer> ().material.color = new Color(1, 1, 1, 1);
		showFbRankScreen ();
	}
	
	public void onFinishPauseRetry() {
		retryBtnFromPauseScreen.GetComponent<SpriteRenderer> ().material.color = new Color(1, 1, 1, 1);
		// The pause-screen retry builds a fresh model through resetGAME.
		resetGAME ();
	}

	public void onFinishGameOverRetry () {
		resetGAME ();
	}

	public void onFinishResume() {
		resumeBtnFromPauseScreen.GetComponent<SpriteRenderer> ().material.color = new Color(1, 1, 1, 1);
		// The model restores its saved state. Screen changes follow from the RESUME action it is
		// expected to raise.
		playingModel.resumeState ();
	}

	public void onFinishBackFromPauseBtn() {
		backBtnFromPauseScreen.GetComponent<SpriteRenderer> ().material.color = new Color(1, 1, 1, 1);
		goMenuScreen ();
	}

	public void onFinishBackFromResultBtn() {
		goMenuScreen ();
	}

	public void onFinishclickBackFromSetting() {
		tutorialBtnFromSettingScreen.GetComponent<SpriteRenderer> ().material.color = new Color(1, 1, 1, 1);
		backBtnFromSettingScreen2.GetComponent<SpriteRenderer> ().material.color = new Color(1, 1, 1, 1);
		goMenuScreen ();
	}

	public void onFinishBackFromRankScreen() {
		// Disables the raycaster on the mission buttons so they stop taking clicks once the menu
		// is shown.
		MissionButtons.enabled = false;
		backBtnFromFbRankScreen.GetComponent<SpriteRenderer> ().material.color = new Color(1, 1, 1, 1);
		if (PlayingModel.isSoundOn)
			soundManagar.GetComponent<SoundFXManager>().click();
		goMenuScreen ();
	}

	public void onFinishedScale() {
		resetGAME ();
		// Restores the scale after scaleStartBtn grew the button to 1.2, with z set to 0.
		startButton.transform.localScale = new Vector3 (1, 1, 0);
	}

	/// <summary>
	/// Applies the current sound flag: it sets the icons on the start and pause screens, stores 0
	/// for on or 1 for muted (the values Start reads), and tells the sound manager.
	/// </summary>
	public void changeSound2() {
		if (PlayingModel.isSoundOn) {
			tweakSoundBtn.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("icon/on");
			tweakSoundBtnFromPauseScreen.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("icon/sOn");
			PlayerPrefs.SetInt ("isSoundMuted", 0);
		} else {
			tweakSoundBtn.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("icon/off");
			tweakSoundBtnFromPauseScreen.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("icon/sOff");
			PlayerPrefs.SetInt ("isSoundMuted", 1);
		}
		soundManagar.GetComponent<SoundFXManager>().turnSound(PlayingModel.isSoundOn);
	}

	/// <summary>
	/// The click plays only if sound is on before the toggle, then controller.tweakSound handles
	/// the toggle itself.
	/// </summary>
	public void changeSound() {
		if (PlayingModel.isSoundOn) {
			soundManagar.GetComponent<SoundFXManager>().click();
		}
		controller.tweakSound ();
	}

	/// <summary>
	/// Same pattern as changeSound2 for music, ending in turnBgMusic.
	/// </summary>
	public void changeMusic() {
		if (PlayingModel.isMusicOn) {
			tweakMusicBtn.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("icon/on");
			tweakMusicBtnFromPauseScreen.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("icon/mOn");
			PlayerPrefs.SetInt ("isMusicMuted", 0);
		} else {
			tweakMusicBtn.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("icon/off");
			tweakMusicBtnFromPauseScreen.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("icon/mOff");
			PlayerPrefs.SetInt ("isMusicMuted", 1);
		}
		turnBgMusic ();
	}

	/// <summary>
	/// Scans the whole grid up to rowMax and destroys the view named after each occupied model
	/// cell. Views already renamed "removed" are not matched, so their break animations continue.
	/// </summary>
	public void cleanTiles() {
		for (int row = 0; row < playingModel.rowMax; row++) {
			for (int column = 0; column < playingModel.columnNum; column++) {
				if (playingModel.tiles [row, column] != null) {		
					GameObject tileObject = GameObject.Find ( row + "-" + column);
					Destroy (tileObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Coroutine that ends a round. It returns at once if the game is already over, so a second
	/// ENDGAME does nothing.
	/// </summary>
	public IEnumerator endgame() {
		if (playingModel.isGameOver)
			yield break;

		// Shows the review prompt on every third launch, for example at counts 3 or 6. It then
		// stores -1, so the prompt appears at most once.
		if (gameStartCounter != -1 && gameStartCounter % 3 == 0) {
			PlayerPrefs.SetInt ("gameStartCounter", gameStartCounter = -1);
			Transform parent = transform.Find ("/ResultScreen");
			GameObject review = (GameObject)Instantiate (Resources.Load<GameObject> ("Review"));
			review.transform.SetParent (parent);
			review.transform.localPosition = new Vector3 (0, 0, 5);
		}

		// targetMissionIndex is -1 in free play (goToPlay sets it), so there is no next-mission
		// button.
		if (Mission.targetMissionIndex == -1) {
			nextMissionBtn.SetActive (false);
			result.sprite = resultText [0];
			if (PlayingModel.isSoundOn) {
				StartCoroutine (soundManagar.GetComponent<SoundFXManager> ().playGameOver ());
			}
		} else if (mission.target1Text.text == "clear") {
			nextMissionBtn.SetActive (true);
			result.sprite = resultText [1];
			if (PlayingModel.isSoundOn) {
				StartCoroutine (soundManagar.GetComponent<SoundFXManager> ().playClearedMission ());
			}
		} else {
			nextMissionBtn.SetActive (true);
			result.sprite = resultText [2];
			if (PlayingModel.isSoundOn) {
				StartCoroutine (soundManagar.GetComponent<SoundFXManager> ().playGameOver ());
			}
		}

		// Each remaining view is tagged and renamed so that name lookups and clearBoard no longer
		// match it, then it plays the break animation.
		for (int row = 0; row < playingModel.rowMax; row++) {
			for (int column = 0; column < playingModel.columnNum; column++) {
				if (playingModel.tiles [row, column] != null) {		
					GameObject tileObject = GameObject.Find (row + "-" + column);
					if (tileObject != null) {
						tileObject.tag = "animation";
						tileObject.name = "removed";
						StartCoroutine (brokenTileAnimation (tileObject, 5.0f));
						tileObject.GetComponent<TileView> ().SetAnimationDestroy ();
					}
				}
			}
		}
		// Set before the wait, so OnChangedTiles ignores board changes while the animation plays.
		playingModel.isGameOver = true;
		
		// After about one second, the remaining views are destroyed, the score display is zeroed
		// and the model finishes the game.
		yield return new WaitForSeconds (1.05f);
		cleanTiles ();
		scoreView.GetComponent<ImageNumber>().parseInt(0);
		playingModel.finishGame ();
	}
	
	public void endgameDelay () {
		StartCoroutine (endgame ());
	}

	/// <summary>
	/// resetGAME runs first because goToPlay clears the mission index and texts. Starting the
	/// mission afterwards keeps its setup from being wiped.
	/// </summary>
	public void startMission(int index) {
		MissionButtons.enabled = false;
		resetGAME ();
		mission.startMission (index);
	}

	/// <summary>
	/// Shows the board in free-play mode. It hides the mission screen root, clears every mission
	/// field, hides the banners, switches to the play music, and leaves only the play camera on.
	/// </summary>
	public void goToPlay () {
		missionScreenCam.transform.parent.gameObject.SetActive (false);
		Mission.targetMissionIndex = -1;
		mission.timerText.text = string.Empty;
		mission.missionTitleText.text = string.Empty;
		mission.timeOver = 0;
		mission.target1Image.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("icon/Transparent");
		mission.target2Image.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("icon/Transparent");
		mission.target2Text.text = mission.target1Text.text = string.Empty;

		adsManager.setBannerVisible(false);
		musicManager.GetComponent<MusicManager>().ChangeToMusic2();
		playScreenCam.enabled = true;
		startScreenCam.enabled = false;
		resultScreenCam.enabled = false;
		settingScreenCam.enabled = false;
		fbRankScreenCam.enabled = false;
		pauseScreenCam.enabled = false;
		missionScreenCam.enabled = false;	
		// Cancelling first keeps repeated calls from stacking several repeating schedules. The
		// animation starts after 1 second and repeats every 2.5 seconds.
		CancelInvoke ("PlayAnimations");
		InvokeRepeating ("PlayAnimations", 1, 2.5f);
		adsManager.setFullBannerVisible(false);
	}
	
	/// <summary>
	/// Picks random cells until it finds an occupied model cell, and animates its view if the view
	/// exists. It gives up after 21 tries.
	/// </summary>
	void PlayAnimations () {
		bool ok = true;
		int count = 0;
		do {
			if (playingModel == null)
				break;
			// Random.Range with ints excludes the maximum and starts at 1, so row 0 and column 0
			// are never picked.
			int i = Random.Range(1, playingModel.rowMax);
			int j = Random.Range(1, playingModel.columnNum);
			if (playingModel.tiles [i, j] != null) {
				GameObject tileObject = GameObject.Find (i + "-" + j);
				if (tileObject != null) {
					tileObject.GetComponent<TileView>().SetAnimation1 ();
				}
				ok = false;
			}
			count++;
			if (count > 20)
				break;
		} while (ok);
	}
		
	/// <summary>
	/// Detaches the board handlers, waits the given number of seconds, then reloads the play scene.
	/// </summary>
	public IEnumerator showGameOver(float duration) {
		playingModel.selectedTilesHandler -= new System.EventHandler<CollectedTileEvent> (OnSelectedTiles);
		playingModel.changedTilesHandler -= new System.EventHandler<ChangedTiles> (OnChangedTiles);
		yield return new WaitForSeconds (duration);
		Application.LoadLevel (Constants.playSceneName);
	}
	
	/// <summary>
	/// Handles the GAME_OVER action. The data keys must match the spellings used here, "HightScore"
	/// and "YouScore", and the values must be boxed ints for the casts to work.
	/// </summary>
	public void newShowGameOver (PlayingEvent e) {
		
		int highScore = (int)e.data ["HightScore"];
		int yourScore = (int)e.data ["YouScore"];
		
		Debug.Log ("hight score: " + highScore);
		Debug.Log ("your score: " + yourScore);
		// Mission completion is checked before the result screen, so that endgame's check of
		// target1Text can see the updated mission state.
		mission.checkCompletion ();
		
		lbYourScore.GetComponent<ImageNumber>().parseCenteredText(yourScore.ToString ());

		// With maxLosses at 2, the counter goes 1, then 2, which resets it to 0.
		losses++;
		if (losses >= maxLosses) {
			adsManager.setFullBannerVisible (true);
			losses = 0;
		}

		adsManager.setFullBannerVisible (true);

		if (PlayingModel.isMusicOn) {
			musicManager.GetComponent<MusicManager> ().stopMusic ();
		}

		// Board input and tile changes stop reaching this view while the result screen is up.
		playingModel.selectedTilesHandler -= new System.EventHandler<CollectedTileEvent> (OnSelectedTiles);
		playingModel.changedTilesHandler -= new System.EventHandler<ChangedTiles> (OnChangedTiles);
		showResultScreen ();
	}
	
	void backToMenuScreen () {
		Application.LoadLevel (Constants.menuSceneName);
	}
	
	private void changeScreenState(PlayingEvent e) {
		playingModel.selectedTilesHandler -= new System.EventHandler<CollectedTileEvent> (OnSelectedTiles);
		playingModel.changedTilesHandler -= new System.EventHandler<ChangedTiles> (OnChangedTiles);
	}
	
	/// <summary>
	/// Pauses the mission timer flag, shows the full banner, detaches the board handlers and
	/// disables the power colliders. Update keeps them disabled while pauseScreenCam is on, which
	/// showPauseScreen sets.
	/// </summary>
	public void doPauseScreen () {
		mission.isPaused = true;
		adsManager.setBannerVisible(false);
		adsManager.setFullBannerVisible(true);
		playingModel.selectedTilesHandler -= new System.EventHandler<CollectedTileEvent> (OnSelectedTiles);
		playingModel.changedTilesHandler -= new System.EventHandler<ChangedTiles> (OnChangedTiles);

		stopButton.GetComponent<CircleCollider2D> ().enabled = false;
		lineBreakButton.GetComponent<CircleCollider2D> ().enabled = false;
		targetButton.GetComponent<CircleCollider2D> ().enabled = false;

		showPauseScreen ();
	}

	/// <summary>
	/// Reverses doPauseScreen: it reattaches the handlers, re-enables the colliders, hides both
	/// banners and leaves only the play camera on.
	/// </summary>
	private void resume () {
		mission.isPaused = false;
        adsManager.setBannerVisible(false);
		adsManager.setFullBannerVisible(false);
		playingModel.selectedTilesHandler += new System.EventHandler<CollectedTileEvent> (OnSelectedTiles);
		playingModel.changedTilesHandler += new System.EventHandler<ChangedTiles> (OnChangedTiles);

		stopButton.GetComponent<CircleCollider2D> ().enabled = true;
		lineBreakButton.GetComponent<CircleCollider2D> ().enabled = true;
		targetButton.GetComponent<CircleCollider2D> ().enabled = true;

		playScreenCam.enabled = true;
		startScreenCam.enabled = false;
		resultScreenCam.enabled = false;
		settingScreenCam.enabled = false;
		fbRankScreenCam.enabled = false;
		pauseScreenCam.enabled = false;
		missionScreenCam.enabled = false;
	}
	
	/// <summary>
	/// Reads the new total from the "point" key and redraws the score.
	/// </summary>
	private void updatePoint(PlayingEvent e) {		
		int score = (int)e.data ["point"];
		scoreView.GetComponent<ImageNumber>().parseInt(score);
	}
	
	private void setupAnchorPoint() {
		anchorPoint = Camera.main.ViewportToWorldPoint (new Vector3(0f, 0f, Camera.main.nearClipPlane));
	}
	
	/// <summary>
	/// Plays the break sound for the command. For AUTO_BREAK it uses the follow-up combo sound once
	/// autoBreakNum exceeds 1, and the first-combo sound otherwise. It then animates and removes
	/// the selected tiles.
	/// </summary>
	public  void OnSelectedTiles(System.Object sender, CollectedTileEvent e) {       
        switch (e.command) {
		case Command.LINE_BREAK:
			if (PlayingModel.isSoundOn)
				soundManagar.GetComponent<SoundFXManager> ().playBlockBreakSoundTemp(e, playingModel.currentTopRow);
			break;
		case Command.STOP_BREAK:
			if (PlayingModel.isSoundOn)
				soundManagar.GetComponent<SoundFXManager> ().playBlockBreakSoundTemp(e, playingModel.currentTopRow);
			break;
		case Command.TARGET_BREAK:
			if (PlayingModel.isSoundOn)
				soundManagar.GetComponent<SoundFXManager> ().playBlockBreakSoundTemp(e, playingModel.currentTopRow);
			break;
		case Command.NORMAL_BREAK:
			if (PlayingModel.isSoundOn)
				soundManagar.GetComponent<SoundFXManager> ().playBlockBreakSoundTemp(e, playingModel.currentTopRow);
			break;
		case Command.AUTO_BREAK:
			if (PlayingModel.isSoundOn) {
				if (PlayingModel.autoBreakNum > 1) {
					soundManagar.GetComponent<SoundFXManager> ().playNextCombo();
				} else {
					soundManagar.GetComponent<SoundFXManager> ().playFirstCombo();
				}
			}
			break;
           default:
               break;
        }         
		
		setTileActive(playingModel.tiles, false);
		breakTiles (e, 5.0f);
    }
	
	/// <summary>
	/// Once the game is over, tile changes are ignored so they do not rebuild views that endgame is
	/// clearing.
	/// </summary>
	public void OnChangedTiles(System.Object sender, ChangedTiles e) {
		if (playingModel.isGameOver)
			return;
		
		switch (e.changedType) {
		case Change.ADDED_TILES:
			 // ADDED_TILES and REMOVED_TILES destroy every view tagged "Tile" and rebuild from the
			 // new grid. Drops animate the existing views instead.
			 clearBoard ();
			StartCoroutine(elevateTiles(e.newTiles));
			break;
		case Change.REMOVED_TILES:
			clearBoard();
			updateBoard (e.newTiles);
			 break;
		case Change.DROP_TILES:  
			StartCoroutine(showTileMoveDown (e.newTiles, 0.4f));
			break;
		}
	}

	/// <summary>
	/// Moves each tile whose movedRow is nonzero from its old view to the height of its new row.
	/// For example, a tile moving from row 2 to row 5 in column 1 is found as "2-1" and renamed
	/// "5-1". After the duration, control passes back to the controller.
	/// </summary>
	private IEnumerator showTileMoveDown(Tile[,] tiles ,float duration ) {
		for (int row = playingModel.fixedRow; row < playingModel.rowMax; row ++) {
			for (int column = 0; column < playingModel.columnNum; column ++) {	
				if (tiles [row, column] != null && tiles [row, column].movedRow != 0) {	

					GameObject tileObject = GameObject.Find (tiles[row, column].getOldRow() + "-" + column);
					// A tile whose old view cannot be found is skipped, so it gets no move and no
					// rename.
					if (tileObject == null) {
						continue;
					}

					StartCoroutine (moveDownEffect (tileObject, new Vector3 (tileObject.transform.position.x,
						tileObject.GetComponent<TileView>().getY(tiles [row, column].row)), duration));
					tileObject.name = row + "-" + column;
					tileObject.GetComponent<TileView>().row = row;
				}
			}
		} 

		yield return new WaitForSeconds (duration);

		controller.checkAutoBreakTile ();
	
		// If an automatic break was triggered, the chain continues from that break, so spawning is
		// skipped here.
		if (playingModel.isAutoBreak) {
			controller.disableAutoBreak();
			yield break;
		}

		// The combo count restarts only when the drop produced no automatic break.
		PlayingModel.autoBreakNum = 0;

		// While the stop power is active, tiles are made selectable again and no new row is
		// spawned.
		if (playingModel.isStop) {
			controller.activeStopBtn();
			setTileActive(playingModel.tiles, true);
			yield break;
		}

		if (playingModel.isTarget) {
			controller.activeTargetBtn ();
		}

		if (playingModel.isLineBreak)
			controller.activeLineBtn ();

		controller.spawnAndElevate();
	}

	/// <summary>
	/// Only starts the iTween move and returns after one frame. The movement itself runs inside
	/// iTween.
	/// </summary>
	private IEnumerator moveDownEffect(GameObject obj, Vector3 position, float duration) {
		Hashtable moveHash = new Hashtable ();
		moveHash.Add ("time", duration);
		moveHash.Add ("position", position);
		iTween.MoveTo (obj, moveHash);
		yield return null;
	}

	/// <summary>
	/// Rebuilds views for every occupied cell, waits, then runs the same post-drop checks as
	/// showTileMoveDown, except that it does not reset autoBreakNum.
	/// </summary>
	private IEnumerator updateBoardDropTile (Tile[,] tiles, float duration) {
		for (int row = playingModel.fixedRow; row < playingModel.rowMax; row ++) {
			for (int column = 0; column < playingModel.columnNum; column ++) {		
				if (tiles [row, column] != null) {		
					GameObject tileView = (GameObject)Instantiate(tilePrefab);
					tileView.GetComponent<TileView>().setSprite(row, column, playingModel.tiles[row, column].name);
					tileView.name = playingModel.tiles[row, column].row + "-" + (playingModel.tiles[row, column].column);
					tileView.GetComponent<TileView>().selectedTileHandle = new SelectedTile(controller.selectTile);
				}
			}
		}

		yield return new WaitForSeconds (duration);

		controller.checkAutoBreakTile ();

		if (playingModel.isAutoBreak) {
			controller.disableAutoBreak();
			yield break;
		}
		
		if (playingModel.isStop) {
			controller.activeStopBtn();
			yield break;
		}
		
		if (playingModel.isTarget) {
			controller.activeTargetBtn ();
		}
		
		if (playingModel.isLineBreak)
			controller.activeLineBtn ();

		controller.spawnAndElevate();
	}

	/// <summary>
	/// Creates a fresh view for each occupied cell, named "row-column" and bound to
	/// controller.selectTile.
	/// </summary>
	private void updateBoard (Tile[,] tiles) {
		for (int row = playingModel.fixedRow; row < playingModel.rowMax; row ++) {
			for (int column = 0; column < playingModel.columnNum; column ++) {
				if (tiles [row, column] != null) {		
					GameObject tileView = (GameObject)Instantiate (tilePrefab);
					tileView.GetComponent<TileView> ().setSprite (row, column, playingModel.tiles [row, column].name);
					tileView.name = playingModel.tiles [row, column].row + "-" + (playingModel.tiles [row, column].column);
					tileView.GetComponent<TileView> ().selectedTileHandle = new SelectedTile (controller.selectTile);
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the views for the new grid, waits one frame, then asks the controller to check the
	/// warning state.
	/// </summary>
	private IEnumerator elevateTiles (Tile[,] tiles) {
		for (int row = playingModel.fixedRow; row < playingModel.rowMax; row ++) {
			for (int column = 0; column < playingModel.columnNum; column ++) {
				if (tiles [row, column] != null) {		
					GameObject tileView = (GameObject)Instantiate (tilePrefab);
					tileView.GetComponent<TileView> ().setSprite (row, column, playingModel.tiles [row, column].name);
					tileView.name = playingModel.tiles [row, column].row + "-" + (playingModel.tiles [row, column].column);
					tileView.GetComponent<TileView> ().selectedTileHandle = new SelectedTile (controller.selectTile);					
				}
			}
		}
		yield return null;
		controller.checkAlerter ();
	}

	/// <summary>
	/// Only objects still tagged "Tile" are destroyed. Views retagged "animation" by breakTiles or
	/// endgame survive until their own cleanup.
	/// </summary>
	public void clearBoard() {
		GameObject[] tiles = GameObject.FindGameObjectsWithTag("Tile");
		foreach (GameObject tile in tiles) {
			Destroy(tile);
		}
	}
	
	/// <summary>
	/// The mission counter is updated for every selected tile, even when its view is missing. The
	/// points and model removal then use the full selection count.
	/// </summary>
	private void breakTiles (CollectedTileEvent e, float duration) {
		foreach (Tile tile in e.selectedTiles) {
			GameObject obj = GameObject.Find (tile.row + "-" + tile.column);	
			mission.updateCounter (tile.name, e.command == Command.AUTO_BREAK);
			if (obj == null) { 
				continue;
			}
			obj.tag = "animation";
			obj.name = "removed";
			StartCoroutine (brokenTileAnimation (obj, duration));
			obj.GetComponent<TileView> ().SetAnimationDestroy ();
		}
		controller.addPoint (e.selectedTiles.Count);
		controller.removeTiles (e.selectedTiles);
	}
	
	/// <summary>
	/// With isActive true, every existing view is rebound to controller.selectTile. With false,
	/// nothing is changed.
	/// </summary>
	private void setTileActive (Tile[,] tiles, bool isActive) {
		for (int row = playingModel.fixedRow; row < playingModel.rowMax; row ++) {
			for (int column =0 ; column < playingModel.columnNum; column ++) {
				if (tiles [row, column] != null) {		
					GameObject tileView = GameObject.Find (row + "-" + column);
					
					if (tileView == null) { 
						continue;
					}
					
					if (isActive) {
						tileView.GetComponent<TileView> ().selectedTileHandle = new SelectedTile (controller.selectTile);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Raises the sorting order to 1 so the breaking tile draws above the others, then starts its
	/// MoveAndRotation animation.
	/// </summary>
	private IEnumerator brokenTileAnimation(GameObject obj, float duration) {
		obj.GetComponent<SpriteRenderer> ().sortingOrder = 1;
		obj.GetComponent<MoveAndRotation> ().doAnimate ();		
		yield return null;
	}
	
	private void disposeTile (CollectedTileEvent e) {
		for (int row = 0; row < playingModel.rowMax; row++) {
			for (int column = 0; column < playingModel.columnNum; column++) {
			}
		}
	}

	/// <summary>
	/// Each screen method sets all seven cameras, so exactly one screen shows, except result and
	/// pause, which keep the play camera on under their overlay.
	/// </summary>
	public void showSettingScreen() {
		adsManager.setBannerVisible(false);
		adsManager.setFullBannerVisible(true);

		playScreenCam.enabled = false;
		startScreenCam.enabled = false;
		resultScreenCam.enabled = false;
		settingScreenCam.enabled = true;
		fbRankScreenCam.enabled = false;
		pauseScreenCam.enabled = false;
		missionScreenCam.enabled = false;
	}

	public void showFbRankScreen() {
		adsManager.setBannerVisible(false);
		adsManager.setFullBannerVisible(false);

		playScreenCam.enabled = false;
		startScreenCam.enabled = false;
		resultScreenCam.enabled = false;
		settingScreenCam.enabled = false;
		fbRankScreenCam.enabled = true;
		pauseScreenCam.enabled = false;
		missionScreenCam.enabled = false;	

		RankLocal.SetActive (true);
	}

	/// <summary>
	/// Re-enables the mission buttons' raycaster and activates the mission screen root that
	/// goToPlay hides.
	/// </summary>
	public void showMissionScreen() {
		MissionButtons.enabled = true;
		adsManager.setBannerVisible(false);
		adsManager.setFullBannerVisible(false);
		 playScreenCam.enabled = false;
		startScreenCam.enabled = false;
		resultScreenCam.enabled = false;
		settingScreenCam.enabled = false;
		fbRankScreenCam.enabled = false;
		pauseScreenCam.enabled = false;
		missionScreenCam.enabled = true;

		RankLocal.SetActive (false);
		missionScreenCam.transform.parent.gameObject.SetActive (true);
	}

	/// <summary>
	/// Shows both banners and switches to the menu music.
	/// </summary>
	public void goMenuScreen() {
		adsManager.setBannerVisible(true);
		adsManager.setFullBannerVisible(true);
		 playScreenCam.enabled = false;
		startScreenCam.enabled = true;
		resultScreenCam.enabled = false;
		settingScreenCam.enabled = false;
		fbRankScreenCam.enabled = false;
		pauseScreenCam.enabled = false;
		
		musicManager.GetComponent<MusicManager>().ChangeToMusic1();
		missionScreenCam.enabled = false;

		RankLocal.SetActive (false);
	}


	public void showResultScreen() {
		adsManager.setBannerVisible(false);
		adsManager.setFullBannerVisible(true);

		playScreenCam.enabled = true;
		startScreenCam.enabled = false;
		resultScreenCam.enabled = true;
		settingScreenCam.enabled = false;
		fbRankScreenCam.enabled = false;
		pauseScreenCam.enabled = false;
		missionScreenCam.enabled = false;
	}

	public void showPauseScreen() {
		
		playScreenCam.enabled = true;
		startScreenCam.enabled = false;
		resultScreenCam.enabled = false;
		settingScreenCam.enabled = false;
		fbRankScreenCam.enabled = false;
		pauseScreenCam.enabled = true;
		missionScreenCam.enabled = false;

		adsManager.setFullBannerVisible(true);
	}

	/// <summary>
	/// Unlike resetGAME, this keeps the same model and controller and does not call cleanTiles
	/// first.
	/// </summary>
	public void resetGame() {
		Debug.LogError ("2----");
		initialize ();
		goToPlay ();
	}

	public void resetOnPause() {
		controller.resetOnPause ();
	}

	public void turnBgMusic() {
		musicManager.GetComponent<MusicManager>().turnMusic ();
	}

	public void playStopPowerSound() {
		soundManagar.GetComponent<SoundFXManager>().playStopBreakSound ();
	}

	public void playLineBreakPowerSound() {
		soundManagar.GetComponent<SoundFXManager>().playLineBreakSound ();
	}

	public void playTargetPowerSound() {
		soundManagar.GetComponent<SoundFXManager>().playTargetSound ();
	}

	/// <summary>
	/// Unity calls this with true when the app loses focus. The game is paused only during active
	/// play, and never over the result screen.
	/// </summary>
	void OnApplicationPause(bool paused) {
		if (paused && playScreenCam.enabled && !resultScreenCam.enabled) {
			controller.pause();
		}
	}
}
