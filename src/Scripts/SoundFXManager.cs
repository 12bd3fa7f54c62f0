/*
 * Plays game sound effects through the one AudioSource on this object, picking at random among
 * variants where a clip array is given. Start plays that source's own clip only when
 * PlayingModel.isSoundOn is set; of the effect methods, only click checks that flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SoundFXManager:MonoBehaviour
{

	public AudioClip[] target;
	public AudioClip[] ability3rows;
	public AudioClip[] abilitystop;
	public AudioClip alert;
	public AudioClip blockcrash;
	public AudioClip combocrash;
	public AudioClip combocrash2;
	public AudioClip mission_clear_melody;
	public AudioClip turnSoundClip;

	public AudioClip[] breakBlockLow1;
	public AudioClip[] breakBlockLow2;
	public AudioClip[] breakBlockMedium1;
	public AudioClip[] breakBlockMedium2;
	public AudioClip[] breakBlockHigh1;
	public AudioClip[] breakBlockHigh2;


	public	AudioClip[] gameover;
	private AudioSource myPlayer;
	
	

	
	void Start ()
	{
		myPlayer = GetComponent<AudioSource> ();
		if (PlayingModel.isSoundOn) {
			myPlayer.Play ();
		}
	}
	
	public void turnSound (bool on)
	{
	}

	public void click()
	{
		if (PlayingModel.isSoundOn) {
		myPlayer.PlayOneShot (turnSoundClip);
		}
	}
	
	public void playLineBreakSound ()
	{
		// Random.Range with integer bounds excludes the maximum, so any element of the array can
		// be picked.
		myPlayer.PlayOneShot (ability3rows [UnityEngine.Random.Range(0, ability3rows.Length)]);
	}
	
	
	public void playStopBreakSound ()
	{
		myPlayer.PlayOneShot (abilitystop [Random.Range(0, abilitystop.Length)]);
	}
	
	public void playTargetSound ()
	{
		myPlayer.PlayOneShot (target [Random.Range(0, target.Length)]);
	}
	
	public void playAlertSound ()
	{
		myPlayer.PlayOneShot (alert);
	}
	
	public void playFirstCombo ()
	{
		myPlayer.PlayOneShot (combocrash);
	}
	
	public void playNextCombo ()
	{
		myPlayer.PlayOneShot (combocrash2);
	}
	
	public void playBlockBreakSound ()
	{
		myPlayer.PlayOneShot (blockcrash);
	}

	public void playBlockBreakSoundTemp (CollectedTileEvent brokenTiles, int currentTopRow)
	{
		if (brokenTiles.selectedTiles.Count <= 0) { return;}
		// The first selected tile's name picks the slot in each break array; icon04 and icon05 map
		// to 4 and 3, and any other name to 5, so each of the six break arrays needs at least six
		// clips.
		int idx = 5;
		switch(brokenTiles.selectedTiles[0].name){
			case "icon01": idx = 0; break;
			case "icon02": idx = 1; break;
			case "icon03": idx = 2; break;
			case "icon04": idx = 4; break;
			case "icon05": idx = 3; break;
			default : idx = 5; break;
		}

		// Rows 9 and up use the high set, rows 6 to 8 the medium set and lower rows the low set,
		// with a coin flip between the two variants; for example, row 7 with icon02 plays index 1
		// of breakBlockMedium1 or breakBlockMedium2.
		if (currentTopRow >= 9)
		{
			myPlayer.PlayOneShot(UnityEngine.Random.value > 0.5 ? breakBlockHigh1[idx] : breakBlockHigh2[idx]);
		}
		else if (currentTopRow >= 6)
		{
			myPlayer.PlayOneShot(UnityEngine.Random.value > 0.5 ? breakBlockMedium1[idx] : breakBlockMedium2[idx]);
		}
		else
		{
			myPlayer.PlayOneShot(UnityEngine.Random.value > 0.5 ? breakBlockLow1[idx] : breakBlockLow2[idx]);
		}
	}
	
	
	/// <summary>
	/// Has to be run with StartCoroutine; the melody starts one second later.
	/// </summary>
	public IEnumerator playClearedMission ()
	{
		yield return new WaitForSeconds (1f);
		myPlayer.PlayOneShot (mission_clear_melody);
	}
	
	
	public IEnumerator playGameOver ()
	{
		yield return new WaitForSeconds (1f);
		myPlayer.PlayOneShot (gameover [Random.Range(0, gameover.Length)]);
	}

	
}
