/*
 * Plays one of two clips on the object's AudioSource and follows the music setting in
 * PlayingModel. isPause records that music is off, so clip changes and timed breaks keep it
 * silent.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour {

    public AudioClip music1;
    public AudioClip music2;

    public bool isplay1;
    public bool isPause;

	void Start () 
    {
        isplay1 = true;
        gameObject.GetComponent<AudioSource>().clip = music1;
        if (PlayingModel.isMusicOn)
        {
            gameObject.GetComponent<AudioSource>().Play();
        }
    }
	
    public void ChangeToMusic1()
    {
        // Does nothing if clip 1 is already current, so its playback is not restarted.
        if (!isplay1) {
            gameObject.GetComponent<AudioSource>().clip = music1;
            if (isPause)
            {
                GetComponent<AudioSource>().Pause();
            } else {
                gameObject.GetComponent<AudioSource>().Play();
            }
            isplay1 = true;
        }
    }

    public void ChangeToMusic2()
    {
        gameObject.GetComponent<AudioSource>().clip = music2;
        if (isPause)
        {
            GetComponent<AudioSource>().Pause();
        } else {
            gameObject.GetComponent<AudioSource>().Play();
        }
        isplay1 = false;
    }
	public void turnMusic()
	{
        // Call this after PlayingModel.isMusicOn changes; Pause keeps the playback position, so
        // Play resumes from it.
        isPause = !PlayingModel.isMusicOn;
		if (isPause)
		{
			GetComponent<AudioSource>().Pause();
		} else {
			GetComponent<AudioSource>().Play();
		}
	}

    public void stopThenPlay()
    {
        StartCoroutine(stopTimes(2.5f));
    }

    public void stopMusic()
    {
        GetComponent<AudioSource>().Pause();
    }

    public IEnumerator stopTimes(float duration)
    {
        GetComponent<AudioSource>().Pause();
        yield return new WaitForSeconds(duration);
        // After the break, playback resumes only if music was not switched off in the meantime.
        if (!isPause)
        {
            GetComponent<AudioSource>().Play();
        }
    }
}
