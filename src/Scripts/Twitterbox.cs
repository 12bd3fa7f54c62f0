/*
 * Runs the Twitter box that ShareGame opens: enabling it shows the share message, OK posts it or
 * opens the login dialog, and Cancel closes it and clears PlayingModel.windowPopped. After a post,
 * finishTweet shows a confirmation, shakes the OK button and closes the box two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class Twitterbox : MonoBehaviour
{

		public GameObject mask;
		public GameObject mask2;

		public Text label;
		
		public Color tint=new Color(0.7f, 0.8f, 0.7f);

		/// <summary>
		/// Cleared by finishTweet so OK cannot post twice while the confirmation shows;
		/// CancelClicked sets it back.
		/// </summary>
		bool clickEnabled = true;
		void OnEnable(){
			label.text = ShareGame.ShareString ();
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}

		public void OKClicked (BaseEventData data)
		{
			
		if (!clickEnabled)
			return;

		if (ShareGame.CompleteShareTwitter ()) {
			finishTweet ();
		}

		}

		public void CancelClicked (BaseEventData data)
		{
				this.gameObject.SetActive (false);
			PlayingModel.windowPopped = false;
			clickEnabled = true;
		}
		
		/// <summary>
		/// Overload with no parameters, so that Invoke, which calls a method by name without
		/// arguments, can close the box.
		/// </summary>
		public void CancelClicked(){
			CancelClicked (null);
		}

		public void ObjDown (BaseEventData data)
		{

				Debug.Log (data.selectedObject);

				// Tints the pressed object's renderer; ObjExit restores white.
				data.selectedObject.GetComponent<Renderer> ().material.color = tint;

		}

		public void ObjExit (BaseEventData data)
		{

				data.selectedObject.GetComponent<Renderer> ().material.color = new Color (1, 1, 1);

		}

		IEnumerator showMask (float duration)
		{
				mask.SetActive (true);
				yield return new WaitForSeconds (duration);
				mask.SetActive (false);
				this.gameObject.SetActive (false);

		}

		IEnumerator showMask2 (float duration)
		{
				mask2.SetActive (true);
				yield return new WaitForSeconds (duration);
				ShareGame.CompleteShareTwitter ();
				mask2.SetActive (false);
				this.gameObject.SetActive (false);
			PlayingModel.windowPopped = false;

		}

		public void finishTweet(){
			clickEnabled = false;
			Text label = GetComponentInChildren<Text> ();

			label.text = "Twitterにツイートを投稿しました。 \n \n<color=lightblue>" + label.text + "</color>";
		//set shake animation here to scale label OK bellow
		iTween.ShakeScale(transform.FindChild("Image/OK").gameObject, Vector3.one * 0.1f, 2f);
		Invoke("CancelClicked",2f);
	}

}
