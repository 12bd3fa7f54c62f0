/*
 * Plays the assigned clip once through this object's AudioSource when it is clicked, but only
 * while PlayingModel.isSoundOn is true.
 */
using UnityEngine;

public class ButtonSoundFX : MonoBehaviour
{	
	private AudioSource audioSource;
	public AudioClip clip;
	
	void Start ()
	{
		audioSource = GetComponent<AudioSource> ();		
	}
	
	void OnMouseDown ()
	{
		if (PlayingModel.isSoundOn) {
			audioSource.PlayOneShot (clip);
		}
	}
}
