// Stand-ins for Prime31's Facebook and Twitter plug-ins, sign-in services that are not rebuilt: every call answers at once for one local user, whose name the FACEBOOK_USER setting gives; scores are kept for the run.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public class P31Error
	{
	}

	public enum FacebookSessionDefaultAudience
	{
		Friends
	}

	public enum HTTPVerb
	{
		DELETE
	}

	public class FacebookMeResult
	{
		public string id;
		public string name;
	}

	public static class FacebookManager
	{
		public static event Action<P31Error> loginFailedEvent;
		public static event Action reauthorizationSucceededEvent;

		internal static void reauthorized ()
		{
			if (reauthorizationSucceededEvent != null)
				reauthorizationSucceededEvent ();
		}
	}

	public class Facebook
	{
		public static Facebook instance = new Facebook ();
		internal bool loggedIn;
		Dictionary<string, int> scores = new Dictionary<string, int> ();

		internal FacebookMeResult me {
			get { return new FacebookMeResult { id = "1", name = Environment.GetEnvironmentVariable ("FACEBOOK_USER") ?? "Player" }; }
		}

		object ScoreList (IEnumerable<string> ids)
		{
			List<object> data = ids.OrderByDescending (id => scores [id]).Select (id => (object)new Dictionary<string, object> {
				{ "user", new Dictionary<string, object> { { "id", id }, { "name", me.id == id ? me.name : id } } },
				{ "score", scores [id] }
			}).ToList ();
			return new Dictionary<string, object> { { "data", data } };
		}

		/// <summary>
		/// The path is ignored here: every call answers at once with all scores kept this run,
		/// highest first, whereas Prime31 sends the request to Facebook's Graph API.
		/// </summary>
		public void graphRequest (string path, Action<string, object> completion)
		{
			completion (null, ScoreList (scores.Keys.ToList ()));
		}

		public void graphRequest (string path, HTTPVerb verb, Action<string, object> completion)
		{
			// Only the id after the first slash is removed from the local scores, whereas Prime31
			// sends a DELETE request to Facebook.
			scores.Remove (path.Split ('/') [1]);
			completion (null, ScoreList (scores.Keys.ToList ()));
		}

		public void getMe (Action<string, FacebookMeResult> completion)
		{
			if (loggedIn)
				completion (null, me);
			else
				completion ("not logged in", null);
		}

		public void getScores (string userId, Action<string, object> completion)
		{
			completion (null, ScoreList (scores.Keys.Where (id => id == userId).ToList ()));
		}

		public void postScore (int score, Action<bool> completion)
		{
			scores [me.id] = score;
			Console.WriteLine ("[facebook] " + me.name + " posts score " + score);
			completion (true);
		}
	}

	public static class FacebookCombo
	{
		public static void init ()
		{
		}

		public static bool isSessionValid ()
		{
			return Facebook.instance.loggedIn;
		}

		public static void loginWithReadPermissions (string[] permissions)
		{
			Facebook.instance.loggedIn = true;
			Console.WriteLine ("[facebook] " + Facebook.instance.me.name + " logs in");
		}

		public static void reauthorizeWithPublishPermissions (string[] permissions, FacebookSessionDefaultAudience audience)
		{
			Facebook.instance.loggedIn = true;
			FacebookManager.reauthorized ();
		}

		public static void showFacebookShareDialog (Dictionary<string, object> payload)
		{
			Console.WriteLine ("[facebook] share: " + payload ["caption"]);
		}
	}

	public static class TwitterManager
	{
		public static event Action<string> loginSucceededEvent;

		internal static void loggedIn (string username)
		{
			if (loginSucceededEvent != null)
				loginSucceededEvent (username);
		}
	}

	public static class TwitterCombo
	{
		static bool loggedIn;

		public static void init (string consumerKey, string consumerSecret)
		{
		}

		public static bool isLoggedIn ()
		{
			return loggedIn;
		}

		public static void showLoginDialog ()
		{
			loggedIn = true;
			TwitterManager.loggedIn (Facebook.instance.me.name);
		}

		public static void postStatusUpdate (string status)
		{
			Console.WriteLine ("[twitter] tweet: " + status);
		}
	}
}
