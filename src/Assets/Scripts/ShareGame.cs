/*
 * Drives a share button: a click on this object picks Facebook, LINE or Twitter by the inspector
 * flags and either opens that service's dialog or shows an in-game box. Scores are read from the
 * PlayerPrefs keys "LastScore" and "score" and put into an English or Japanese message. The static
 * PlayingModel.windowPopped flag is shared with the boxes and the tiles: setting it when a box
 * opens blocks further shares and tile taps until the box clears it. For Twitter, the message is
 * kept in statustwitter so that a login that succeeds later can still post it.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;

public class ShareGame : MonoBehaviour
{
		public GameObject mask;
		public bool IsFaceBook;
		public bool IsLine;
		public GameObject twitterBox;
		public GameObject LINEBox;
		/// <summary>
		/// Message waiting for a Twitter login, set when the Twitter box opens; while it is empty,
		/// a login posts nothing.
		/// </summary>
		private string statustwitter = string.Empty;

		public ShareGame ()
		{
		}



		// Use this for initialization
		void Start ()
		{
				//facebook

				//	 Please set the Facebook App ID within the Settings dialog found at
				//	 "Edit -> Settings" for the share feed to work.

				FacebookCombo.init ();
		
				//twitter

				TwitterCombo.init ("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
				// Pairs with the removal in OnDestroy, so a destroyed button is not left attached
				// to the static event.
				TwitterManager.loginSucceededEvent += loginSucceeded;
		}

		void OnDestroy ()
		{
				TwitterManager.loginSucceededEvent -= loginSucceeded;
		}

		private void loginSucceeded (string username)
		{
				// Posts only a message prepared by ShareTwitter.
				if (statustwitter != string.Empty)
						TwitterCombo.postStatusUpdate (statustwitter);
		}

		private void loginFailedEvent (P31Error error)
		{
				ShareFaceBook ();
		}

		private void OnMouseDown ()
		{
				GetComponent<Renderer> ().material.color = new Color (0.7f, 0.8f, 0.7f);
		}

		void OnMouseUpAsButton ()
		{
		GetComponent<Renderer> ().material.color = new Color (1, 1, 1);
				// IsFaceBook takes priority over IsLine; with neither set, the button shares to
				// Twitter.
				if (IsFaceBook) {
						ShareFaceBook ();
				} else if (IsLine) {
						ShareLine ();
				} else {
						ShareTwitter ();
				}
		}

		void OnMouseExit ()
		{
				GetComponent<Renderer> ().material.color = new Color (1, 1, 1);
		}

	IEnumerator showMask(float duration)
	{
		GetComponent<Renderer> ().material.color = new Color (0.7f, 0.8f, 0.7f);
		yield return new WaitForSeconds(duration);
	}


		void ShareFaceBook ()
		{
		
				if (PlayingModel.windowPopped)
						return;

				// Without a valid session, the click only starts a login with read permissions, so
				// the dialog opens on a later click.
				if (FacebookCombo.isSessionValid ()) {

						// GetInt returns 0 for a missing key, so a first play shares 0 points.
						string lastScore = PlayerPrefs.GetInt ("LastScore").ToString ();

						string highscore = PlayerPrefs.GetInt ("score").ToString ();

						string caption = "I just got " + lastScore + " points in my last play of Zombie Neko! My highest score is "+ highscore +"!";

						if (Application.systemLanguage == SystemLanguage.Japanese) {
							caption = "今回ゾンビ猫で" + lastScore + "点取ったよ！ハイスコアは"+highscore+"だよ！";
						}



						Dictionary<string, object> payload = new Dictionary<string, object> { { "link", "http://app.example/share" }, { "name", "Zombie Neko" }, { "picture", "" }, { "caption", caption }, { "description", "" } };

						FacebookCombo.showFacebookShareDialog (payload);

				} else {
						string[] permissions = { "email", "user_friends" };
						FacebookCombo.loginWithReadPermissions (permissions);
				}
		}

		void ShareTwitter ()
		{
				if (twitterBox != null && !PlayingModel.windowPopped) {
						statustwitter = ShareString () + " @example_game";
						twitterBox.SetActive (true);
				// Once set, other share buttons and tile taps ignore input until the box's cancel
				// path resets it.
				PlayingModel.windowPopped = true;
				}
		}

		void ShareLine ()
		{
				if (LINEBox != null && !PlayingModel.windowPopped) {
						LINEBox.SetActive (true);
				PlayingModel.windowPopped = true;
				}
		}

		public static string ShareString(){
			string lastScore = PlayerPrefs.GetInt ("LastScore").ToString();

			string highscore = PlayerPrefs.GetInt ("score").ToString();
			string str = "I just got " + lastScore + " points in my last play of Zombie Neko! My highest score is " + highscore + "! http://app.example/share";

			if (Application.systemLanguage == SystemLanguage.Japanese) {
				str = "今回ゾンビ猫で" + lastScore + "点取ったよ！ハイスコアは"+highscore+"だよ！ http://app.example/share";
			}

			return str;
		}

		public static bool CompleteShareTwitter(){

			// Returns false when the login dialog is shown; the post then comes from
			// loginSucceeded using the prepared message.
			if (TwitterCombo.isLoggedIn())
			{
				TwitterCombo.postStatusUpdate (ShareString() + " @example_game");
				return true;
			}
			else
			{
				TwitterCombo.showLoginDialog();
				return false;
			}
		}


}
