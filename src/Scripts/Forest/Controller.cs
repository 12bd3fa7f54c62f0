/*
 * Relays player actions to PlayingModel and to PlayingScreen; both are given once, to the
 * constructor. Most methods are a single forwarded call. The power-up methods check a flag on that
 * button's ButtonScript before acting and play a sound only when the static PlayingModel.isSoundOn
 * is true. The screen-change methods fade a button for buttonDuration and name a PlayingScreen
 * method to follow.
 */
using UnityEngine;
using System.Collections.Generic;

public class Controller
{
	private PlayingModel playingModel;
	private PlayingScreen playingScreen;
	private float buttonDuration = 0.2f;

	public Controller (PlayingModel playingModel, PlayingScreen playingScreen)
	{
		this.playingModel = playingModel;
		this.playingScreen = playingScreen;
	}

	public void selectTile (int row, int column, string name)
	{
		playingModel.onSelectedTile (row, column, name);
	}

	public void addPoint (int count)
	{
		playingModel.increasePoint (count);
	}

	public void removeTiles (List<Tile> removedList)
	{
		// The removed tiles are reported to the model first, and reallocate then runs on the same
		// list.
		playingModel.updateRemoveTiles (removedList);
		playingModel.reallocate (removedList);
	}

	public void checkAutoBreakTile ()
	{
		playingModel.checkAutoBreak ();
	}

	public void disableAutoBreak ()
	{
		playingModel.isAutoBreak = false;
	}

	public void spawnAndElevate ()
	{
		playingModel.spawnTiles ();
		playingModel.elevate ();
	}

	public void checkAlerter ()
	{
		playingModel.checkAlerter ();
	}

	public void stopAction ()
	{
		// Does nothing unless the stop button's ButtonScript has enableStopBreak set.
		if (!playingScreen.stopButton.GetComponent<ButtonScript> ().enableStopBreak)
			return;
		playingModel.isStop = true;
		if (PlayingModel.isSoundOn)
			playingScreen.playStopPowerSound ();
	}

	public void activeStopBtn ()
	{
		playingModel.isStop = false;
	}

	public void activeLineBtn ()
	{
		// Works as a toggle. When line break is on, it turns off with no check and no sound. When
		// it is off, it turns on only if enableLineBreak allows, playing its sound first.
		if (playingModel.isLineBreak) {
			playingModel.isLineBreak = false;
		} else if (playingScreen.lineBreakButton.GetComponent<ButtonScript> ().enableLineBreak) {
			if (PlayingModel.isSoundOn)
				playingScreen.playLineBreakPowerSound ();
			playingModel.IsLineBreak = true;
		}
	}

	public void targetAction ()
	{
		if (!playingScreen.targetButton.GetComponent<ButtonScript> ().enableTargetBreak)
			return;
		playingModel.isTarget = true;
		if (PlayingModel.isSoundOn)
			playingScreen.playTargetPowerSound ();
	}

	public void activeTargetBtn ()
	{
		playingModel.isTarget = false;
	}

	public void pause ()
	{
		playingModel.pauseState ();
	}

	public void resetOnPause ()
	{
		playingModel.reset ();
	}

	public void removeAds ()
	{
		playingModel.removeAds ();
	}

	public void tweakMusic ()
	{
		playingModel.changeMusic ();
	}

	public void tweakSound ()
	{
		playingModel.changeSound ();
	}

	public void goPlayScreen ()
	{
		playingScreen.scaleStartBtn (buttonDuration);
	}

	public void resume ()
	{
		// Each of these fades its button for buttonDuration (0.2 s) and passes a method name as a
		// string. A rename on the PlayingScreen side is not checked by the compiler.
		playingScreen.fadeOutBtn (playingScreen.resumeBtnFromPauseScreen, buttonDuration, "onFinishResume");
	}

	public void retryOnPauseScreen ()
	{
		playingScreen.fadeOutBtn (playingScreen.retryBtnFromPauseScreen, buttonDuration, "onFinishPauseRetry");
	}

	public void newBackToMenu ()
	{
		playingScreen.fadeOutBtn (playingScreen.backBtnFromPauseScreen, buttonDuration, "onFinishBackFromPauseBtn");
	}

	public void retryOnGameOver ()
	{
		playingScreen.fadeOutBtn (playingScreen.retryBtn, buttonDuration, "onFinishGameOverRetry");
	}

	public void clickBackFromResult ()
	{
		playingScreen.fadeOutBtn (playingScreen.backBtnFromResultScreen, buttonDuration, "onFinishBackFromResultBtn");
	}

	public void clickBackFromSetting ()
	{
		playingScreen.fadeOutBtn (playingScreen.backBtnFromSettingScreen2, buttonDuration, "onFinishclickBackFromSetting");
	}

	public void clickBackFromRankScreen ()
	{
		playingScreen.fadeOutBtn (playingScreen.backBtnFromFbRankScreen, buttonDuration, "onFinishBackFromRankScreen");
	}

	public void showFbRankScreen ()
	{
		playingScreen.fadeOutBtn (playingScreen.fbRankFromStartScreenBtn, buttonDuration, "fbRankClickFinish");
	}

	public void showSettingScreen ()
	{
		playingScreen.showSettingScreen ();
	}

	public void showMissionScreen ()
	{
		playingScreen.showMissionScreen ();
	}

	public void nextMissionOnGameOver ()
	{
		// Wraps around: after mission index 2 of 3, (2 + 1) % 3 gives 0, and with no mission
		// started yet (-1) it also gives 0.
		playingScreen.startMission ((Mission.targetMissionIndex + 1) % Mission.missions.Length);
	}
}
