// Replacement for the iTween tweening library: only the calls the game makes. Each tween is a component on its target that brings the value to the target over "time" and then sends "oncomplete" to "oncompletetarget".
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Action<float> apply;
	Hashtable args;
	float time;
	float elapsed;

	static void Launch (GameObject target, Hashtable args, Action<float> apply)
	{
		iTween tween = target.AddComponent<iTween> ();
		tween.args = args;
		tween.apply = apply;
		tween.time = args.ContainsKey ("time") ? Convert.ToSingle (args ["time"]) : 1;
	}

	static float Get (Hashtable args, string key, float fallback)
	{
		return args.ContainsKey (key) ? Convert.ToSingle (args [key]) : fallback;
	}

	/// <summary>
	/// Tweens here move linearly, while iTween eases by default with easeOutExpo; easing, delay and
	/// local-space arguments are ignored.
	/// </summary>
	static Vector3 Lerp (Vector3 from, Vector3 to, float t)
	{
		return from + (to - from) * t;
	}

	static Action<float> Fade (GameObject target, float from, float to)
	{
		Renderer renderer = target.GetComponent<Renderer> ();
		return t => {
			if (renderer != null)
				renderer.material.color = new Color (renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, from + (to - from) * t);
		};
	}

	public static void ScaleTo (GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.localScale;
		// Any "z" argument is ignored and z keeps its start value, unlike iTween, which also
		// scales z.
		Vector3 to = new Vector3 (Get (args, "x", from.x), Get (args, "y", from.y), from.z);
		Launch (target, args, t => target.transform.localScale = Lerp (from, to, t));
	}

	public static void FadeTo (GameObject target, Hashtable args)
	{
		Renderer renderer = target.GetComponent<Renderer> ();
		Launch (target, args, Fade (target, renderer != null ? renderer.material.color.a : 1, Get (args, "alpha", 0)));
	}

	public static void FadeFrom (GameObject target, float alpha, float time)
	{
		Renderer renderer = target.GetComponent<Renderer> ();
		Launch (target, new Hashtable { { "time", time } }, Fade (target, alpha, renderer != null ? renderer.material.color.a : 1));
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.position;
		Vector3 to = (Vector3)args ["position"];
		Launch (target, args, t => target.transform.position = Lerp (from, to, t));
	}

	public static void RotateTo (GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.angles;
		Vector3 to = (Vector3)args ["rotation"];
		Launch (target, args, t => target.transform.angles = Lerp (from, to, t));
	}

	public static void ShakeScale (GameObject target, Vector3 amount, float time)
	{
		Vector3 from = target.transform.localScale;
		Launch (target, new Hashtable { { "time", time } }, t => target.transform.localScale = from + amount * ((1 - t) * (float)Math.Sin (t * 60)));
	}

	public static void PutOnPath (GameObject target, Transform[] path, float percent)
	{
		// The target follows straight lines between points, whereas iTween places it on a curve
		// through them.
		float[] lengths = path.Skip (1).Select ((point, i) => Distance (path [i].position, point.position)).ToArray ();
		float along = Math.Max (0, Math.Min (1, percent)) * lengths.Sum ();
		int segment = 0;
		while (segment < lengths.Length - 1 && along > lengths [segment])
			along -= lengths [segment++];
		float t = lengths [segment] > 0 ? along / lengths [segment] : 1;
		target.transform.position = Lerp (path [segment].position, path [segment + 1].position, t);
	}

	static float Distance (Vector3 a, Vector3 b)
	{
		Vector3 d = b - a;
		return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
	}

	/// <summary>
	/// Does nothing, while iTween draws the path as gizmos.
	/// </summary>
	public static void DrawPath (Transform[] path)
	{
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		float t = time > 0 ? Math.Min (1, elapsed / time) : 1;
		apply (t);
		if (t < 1)
			return;
		Destroy (this);
		if (args.ContainsKey ("oncomplete")) {
			GameObject target = args.ContainsKey ("oncompletetarget") ? (GameObject)args ["oncompletetarget"] : gameObject;
			target.SendMessage ((string)args ["oncomplete"]);
		}
	}
}
