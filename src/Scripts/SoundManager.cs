/*
 * Plays this object's AudioSource behind an enable flag; stopSound clears the flag, so playSound
 * stays silent until turnOnPlaySound sets it again.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public bool enable = true;

	public void turnSound ()
	{
		this.enable = !this.enable;
	}

	public void playSound ()
	{
		if (this.enable) {
			GetComponent<AudioSource> ().Play ();
		}
		else {
			stopSound ();
		}
	}
	
	public void stopSound () {
		this.enable = false;
		if (GetComponent<AudioSource> ().isPlaying) {
			GetComponent<AudioSource> ().Stop ();
		}
	}

	public void turnOnPlaySound () {
		this.enable = true;
		playSound ();
	}


}
