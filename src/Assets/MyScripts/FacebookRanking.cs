/*
 * Drives a Facebook leaderboard panel. It logs the player in, gains publish permission and posts
 * the locally saved score when it beats the one on Facebook. It then fills up to five rows with
 * friends' first names, scores and avatars. Login progress is kept in the PlayerPrefs key
 * facebookAutologin, which LoginFb moves from 0 to 1 to 2, using five-second Invoke retries, until
 * state 2 leads to PostYourScore. PostYourScore reads the player, compares scores, posts, and then
 * requests the friend list. That list's callback OnLeaderboardComplete writes the rows and starts
 * one LoadFriendInfo coroutine per row to fetch its picture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Prime31;
using UnityEngine.UI;

public class FacebookRanking : MonoBehaviour
{
    /// <summary>
    /// Number of rows filled by the last leaderboard result, clamped to the five UI rows.
    /// </summary>
    private int m_friendsCount;
	/// <summary>
	/// The three lists are indexed by row 0 to 4 and each must hold at least five entries, since
	/// the leaderboard code writes every row up to index 4.
	/// </summary>
	public List<Text> listText = new List<Text>();
	public List<Text> listTextScore = new List<Text>();
	public List<Image> listAvatar = new List<Image>();
    public Text txtNotify;
    /// <summary>
    /// Set once the first retry is scheduled for a missing session, so later failed calls to
    /// LoginFb schedule no more retries.
    /// </summary>
    public bool loopFlag = false;

    private void OnEnable()
    {
		// Subscribed here and removed in OnDisable, so login failures are only handled while the
		// panel is active.
		FacebookManager.loginFailedEvent += loginFailedEvent;

        // PlayerPrefs.GetInt returns 0 for a missing key, so automatic login only starts once an
        // earlier run has reached state 1.
        if (PlayerPrefs.GetInt("facebookAutologin") == 1)
        {
            LoginFb();
        }
        
		// Hides every child of each avatar image when the panel opens.
		foreach (Image image in listAvatar)
		{
			foreach (Transform child in image.transform)
			{
				child.gameObject.SetActive(false);
			}	
		}
    }

    void OnDisable()
    {
        // Also drops the reauthorization handler that PostYourScore may have added.
        txtNotify.text = string.Empty;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
        FacebookManager.reauthorizationSucceededEvent -= LoginFb;
    }

    private void loginFailedEvent( P31Error error )
	{
		Debug.Log("Facebook login failed: " + error);
		txtNotify.text = "Error try again";
        // Even after a failure it runs the score flow, whose getMe error branch asks for
        // permissions again.
        PostYourScore();
	}

    public void LoginFb()
    {
        // Cancels any pending retry so a manual call and a scheduled one do not both run.
        CancelInvoke("LoginFb");
        txtNotify.text = string.Empty;

        // Define permission
        var perms = new[] { "publish_actions" };

        if(FacebookCombo.isSessionValid())
        {
            txtNotify.text = string.Empty;
            // Both checks re-read the preference, so a fresh valid session goes from 0 to 1 and
            // then straight into the state 1 branch in the same call. There permissions are
            // requested, state becomes 2, and the retry five seconds later posts the score.
            if (PlayerPrefs.GetInt("facebookAutologin") == 0)
            {
                PlayerPrefs.SetInt("facebookAutologin", 1);
            }
            Debug.Log("Logged in");
            if (PlayerPrefs.GetInt("facebookAutologin") == 2)
            {
                PostYourScore();
            }
            else if (PlayerPrefs.GetInt("facebookAutologin") == 1)
            {
                // ask for additional publish permissions
                FacebookCombo.reauthorizeWithPublishPermissions(perms, FacebookSessionDefaultAudience.Friends);    
                // The state advances before the reauthorization result is known, and the retry
                // then treats the session as ready.
                PlayerPrefs.SetInt("facebookAutologin", 2);
                Invoke("LoginFb", 5);
            } 
        }
        else
        {
            // With no session, only read permissions are requested; publish permission is asked
            // for once the session is valid.
            var readPerms = new[] { "email", "user_friends"};
            FacebookCombo.loginWithReadPermissions(readPerms);
            if (!loopFlag)
            {
                Invoke("LoginFb", 5);
                loopFlag = true;    
            }
        }
    }

    public void GetListScore () {
        txtNotify.text = string.Empty;

        Debug.Log("Getting score");

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            // The scores path differs by platform, and both responses go to OnLeaderboardComplete.
            Facebook.instance.graphRequest("/YOUR_IOS_FACEBOOK_APP_ID/scores",
                 OnLeaderboardComplete);
        } else {
            Facebook.instance.graphRequest("/YOUR_ANDROID_FACEBOOK_APP_ID/scores",
                 OnLeaderboardComplete);
        }
    }

    private void OnLeaderboardComplete(string error, object result) {
        txtNotify.text = string.Empty;
        Debug.Log("Got score");
        Debug.Log(error);
        Debug.Log(result);

        // A result that is not a dictionary, or whose data entry is not a list, is reported as an
        // empty list.
        var outerData = result as Dictionary<string, object>;
        var dataList = outerData != null ? outerData["data"] as List<object> : null;
        if (dataList == null)
        {
            Debug.Log("Facebook leaderboard null list !");
            txtNotify.text = "null list score";
        }
        else
        { 
            Debug.Log("Leaderboard Friend List count = " + dataList.Count);
            m_friendsCount = dataList.Count;
			Debug.Log(m_friendsCount);
            int i = 0;
			// Only the first five entries are shown, in the order the response gives them.
			if (m_friendsCount > 5)
			{
				m_friendsCount = 5;
			}

			// Example: with three entries, the text of rows 3 and 4 is cleared here, and the loop
			// after the fill also removes their avatars.
			if (m_friendsCount < 5) {
				for (int j = m_friendsCount; j < 5; j++) {
					listText[j].text = string.Empty;
					listTextScore[j].text = string.Empty;
				}
			}

            for ( ; i<m_friendsCount; ++i)
            {
                var itemData = dataList[i] as Dictionary<string, object>;
                var userDict = itemData["user"] as Dictionary<string, object>;

                string userID = userDict["id"] as string;
                string name = userDict["name"] as string;

                // Keeps the first word of the name, so 'Ann Lee' shows as 'Ann'.
                name = name.Split(' ') [0];
                foreach (var key in userDict.Keys)
                {
                    Debug.Log(string.Format("{0}: data= {1} ", key, userDict[key]));
                }
                // The score arrives as an object and is parsed from its string form.
                int score = int.Parse(itemData["score"].ToString());

                Debug.Log(userID + " " + name + " " + score);

				listText[i].text = name;
				listTextScore[i].text = score.ToString();
				// Passes the 1-based position; LoadFriendInfo subtracts one to reach this same
				// row.
				StartCoroutine(LoadFriendInfo( i + 1, userID, name, score));
            }
			for (int j = i; j < 5; j++)
			{
				listAvatar[j].sprite = null;
				listText[j].text = string.Empty;
				listTextScore[j].text = string.Empty;
			}
            txtNotify.text = string.Empty;
        }
    }

    private void UpdateScore(List<object> dataList)
    {
        // Compares the saved score with the last entry of the list. With five or more entries and
        // a lower last score, that user's score is deleted, and the delete response is handled
        // like a leaderboard result.
        int score = PlayerPrefs.GetInt("score");
        int count = dataList.Count;
        if (count >= 5)
        { 
            var itemData = dataList[dataList.Count - 1] as Dictionary<string, object>;
            var userDict = itemData["user"] as Dictionary<string, object>;
            if (int.Parse(itemData["score"].ToString()) < score)
            {
                Facebook.instance.graphRequest("/" + userDict["id"] + "/scores",
                    HTTPVerb.DELETE,
                    OnLeaderboardComplete);
            }
        }
    }

    private void PostYourScore()
    {
        Debug.Log("Posting score");
        // The getMe result picks the branch: an error asks for permissions, while a result leads
        // to comparing and posting scores.
        Facebook.instance.getMe((error, result) =>
        {
            Debug.Log("Got me");
            Debug.Log(result);
            if (error != null)
            {
                txtNotify.text = string.Empty;
                // Define permission
                var perms = new[] { "email", "user_friends", "publish_actions" }; 

                // ask for additional publish permissions
                FacebookCombo.reauthorizeWithPublishPermissions(perms, FacebookSessionDefaultAudience.Friends);    
                // Removing before adding keeps at most one LoginFb subscription however often this
                // branch runs; a successful reauthorization restarts the login flow.
                FacebookManager.reauthorizationSucceededEvent -= LoginFb;
                FacebookManager.reauthorizationSucceededEvent += LoginFb;
            }
            else
            {
                if (result == null)
                {
                    txtNotify.text = "Error, try again";
                    return;
                }
                string playerId = result.id;
                Debug.Log(playerId);
                Facebook.instance.getScores(playerId, (error2, result2) =>
                {
                    Debug.Log("Scorz");
                    Debug.Log(error2);
                    Debug.Log(result2);
                    // An error string that is null, empty or the literal text Null counts as
                    // success.
                    if( error2 == null || error2 == string.Empty || error2 == "Null")
                    {
                        Debug.Log(result2.GetType());
                        var obj = result2 as Dictionary<string, object>;
                        var list = obj["data"] as IList;
                        Debug.Log(list.Count);
                        Debug.Log((result2 as Dictionary<string, object>)["data"].GetType());
                        if (list.Count > 0)
                        {
                            var first = list[0];
                            Debug.Log(first.GetType());
                            Debug.Log("HashStart");
                            Dictionary<string, object> entry = first as Dictionary<string, object>;
                            Debug.Log(entry["score"]);
                            // Only the first entry of the player's own scores is compared.
                            // Example: Facebook 120 and saved 150 posts 150, while saved 100 posts
                            // nothing.
                            int facebookScore = Convert.ToInt32(entry["score"]);
                            int yourScore = PlayerPrefs.GetInt("score");

                            if (yourScore > facebookScore)
                            {
                                Facebook.instance.postScore(yourScore, (didPost) => {
                                    Debug.Log("score did post: " + didPost);
                                });
                            }
                        }
                        else
                        {
                            // There is no score on Facebook yet, so the saved score is posted as
                            // is.
                            int yourScore = PlayerPrefs.GetInt("score");
                            Facebook.instance.postScore(yourScore, (didPost) => {
                                Debug.Log("score did post: " + didPost);
                            });
                        }
                    }
                    else
                    {
                        txtNotify.text = "Error, try again";
                    }
                });
                Debug.Log("here");
                // This runs right after getScores is sent, not in its callback, so the list may be
                // fetched before the new score is posted.
                GetListScore ();
            }
        });
    }

    /// <summary>
    /// Coroutine that downloads a friend's small profile picture and sets it as that row's avatar
    /// sprite.
    /// </summary>
    private IEnumerator LoadFriendInfo(int position, string userID, string name, int score)
    {
        // Get user image from the facebook
        string picURL = ("http://graph.facebook.com/" + userID + "/picture?type=small");
        WWW www = new WWW(picURL);

        yield return www;

        float elapsedTime = 0.0f;

        // If the request is still not done, this polls each frame and stops waiting after five
        // seconds of summed frame time.
        while (www.isDone == false)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime >= 5.0f)
            {
                Debug.Log("Pic fetch time out for" + name);
                break;
            }
            yield return null;
        }
             
        Texture2D texPic = www.texture;

        // Uses the whole texture with a centered pivot.
        Sprite sprite = Sprite.Create(texPic, new Rect(0, 0, texPic.width, texPic.height), new Vector2(0.5f, 0.5f));
		listAvatar[position - 1].sprite = sprite;
    }
}
