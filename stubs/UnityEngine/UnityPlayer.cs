// Stand-in for the Unity player's loop (UnityEngine): loads scenes that the start registers, calls the scripts' messages, runs frames, coroutines and invokes, and delivers clicks and keys; not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class UnityPlayer
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
			public float rate;
		}

		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator> ();
			public float wakeAt;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Object> destroyQueue = new List<Object> ();
		internal static List<Invocation> invokes = new List<Invocation> ();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		internal static bool loading;
		internal static string pendingScene;
		static List<Routine> routines = new List<Routine> ();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static Dictionary<GameObject, Action<BaseEventData>> uiClicks = new Dictionary<GameObject, Action<BaseEventData>> ();
		static int frameCount;

		public static bool quit;

		public static void RegisterScene (string name, Action build)
		{
			scenes [name] = build;
		}

		public static void OnClick (GameObject element, Action<BaseEventData> action)
		{
			uiClicks [element] = action;
		}

		public static GameObject Prefab (GameObject prefab)
		{
			foreach (GameObject go in Hierarchy (prefab, true))
				objects.Remove (go);
			return prefab;
		}

		public static IEnumerable<GameObject> Objects ()
		{
			return objects.Where (go => go.activeInHierarchy).ToList ();
		}

		public static void PressKey (KeyCode key)
		{
			keys.Add (key);
		}

		public static void PauseApp ()
		{
			foreach (MonoBehaviour behaviour in Behaviours ())
				Call (behaviour, "OnApplicationPause", true);
			foreach (MonoBehaviour behaviour in Behaviours ())
				Call (behaviour, "OnApplicationPause", false);
		}

		public static void Run (float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f; t += 1 / 60f)
				Frame (1 / 60f);
		}

		/// <summary>
		/// Each frame here runs only Start, Update, due invokes and coroutines; Unity also sends
		/// FixedUpdate and LateUpdate, which this loop never calls.
		/// </summary>
		public static void Frame (float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour behaviour in Behaviours ().Where (b => !b.started)) {
				behaviour.started = true;
				Call (behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in Behaviours ().Where (b => b.started))
				Call (behaviour, "Update");
			foreach (Invocation invocation in invokes.ToList ()) {
				if (invocation.at > Time.time || !invokes.Contains (invocation))
					continue;
				if (invocation.rate < 0 || invocation.owner.gameObject.destroyed)
					invokes.Remove (invocation);
				else
					invocation.at += invocation.rate;
				if (!invocation.owner.gameObject.destroyed)
					Call (invocation.owner, invocation.method);
			}
			foreach (Routine routine in routines.ToList ())
				if (routine.frame < frameCount && routine.wakeAt <= Time.time && routines.Contains (routine))
					Step (routine);
			keys.Clear ();
			EndOfFrame ();
		}

		public static bool Shown (GameObject go)
		{
			Transform root = go.transform;
			while (root.parent != null)
				root = root.parent;
			List<Camera> cameras = Hierarchy (root.gameObject).SelectMany (o => o.components.OfType<Camera> ()).ToList ();
			if (cameras.Count == 0 && Camera.main != null)
				cameras.Add (Camera.main);
			return cameras.Any (camera => camera.enabled);
		}

		public static bool Click (GameObject go)
		{
			if (go == null || !go.activeInHierarchy || !Shown (go))
				return false;
			Collider2D collider = go.GetComponent<Collider2D> ();
			if (collider != null) {
				if (!collider.enabled)
					return false;
				// A collider click here has no hit test and sends only OnMouseDown,
				// OnMouseUpAsButton and OnMouseExit, while Unity also sends OnMouseEnter,
				// OnMouseOver and OnMouseUp.
				Send (go, "OnMouseDown");
				Send (go, "OnMouseUpAsButton");
				Send (go, "OnMouseExit");
				return true;
			}
			Transform canvas = go.transform;
			while (canvas != null && canvas.GetComponent<GraphicRaycaster> () == null)
				canvas = canvas.parent;
			if (canvas == null || !canvas.GetComponent<GraphicRaycaster> ().enabled)
				return false;
			PointerEventData data = new PointerEventData { selectedObject = go };
			foreach (IPointerDownHandler handler in go.components.OfType<IPointerDownHandler> ().ToList ())
				handler.OnPointerDown (data);
			foreach (IPointerUpHandler handler in go.components.OfType<IPointerUpHandler> ().ToList ())
				handler.OnPointerUp (data);
			Action<BaseEventData> action;
			if (uiClicks.TryGetValue (go, out action))
				action (data);
			foreach (IPointerExitHandler handler in go.components.OfType<IPointerExitHandler> ().ToList ())
				handler.OnPointerExit (data);
			return true;
		}

		internal static void Send (GameObject go, string message)
		{
			foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour> ().Where (b => b.enabled).ToList ())
				Call (behaviour, message);
		}

		internal static void Call (MonoBehaviour behaviour, string methodName, params object[] args)
		{
			MethodInfo method = behaviour.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select (a => a.GetType ()).ToArray (), null);
			if (method == null)
				return;
			IEnumerator routine = method.Invoke (behaviour, args) as IEnumerator;
			if (routine != null)
				StartCoroutine (behaviour, routine);
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator enumerator)
		{
			Routine routine = new Routine { owner = owner };
			routine.stack.Push (enumerator);
			routines.Add (routine);
			Step (routine);
		}

		static void Step (Routine routine)
		{
			while (routine.stack.Count > 0 && !routine.owner.gameObject.destroyed && routine.owner.gameObject.activeInHierarchy) {
				IEnumerator top = routine.stack.Peek ();
				if (!top.MoveNext ()) {
					routine.stack.Pop ();
					continue;
				}
				if (top.Current is IEnumerator) {
					routine.stack.Push ((IEnumerator)top.Current);
					continue;
				}
				WaitForSeconds wait = top.Current as WaitForSeconds;
				// Any yielded value other than WaitForSeconds or a nested enumerator resumes one
				// frame later here, whereas Unity resumes end-of-frame waits within the same frame
				// and fixed-step waits on the physics step.
				routine.wakeAt = Time.time + (wait != null ? wait.seconds : 0);
				routine.frame = frameCount;
				return;
			}
			routines.Remove (routine);
		}

		internal static IEnumerable<GameObject> Hierarchy (GameObject go, bool includeInactive = false)
		{
			if (!includeInactive && !go.active)
				yield break;
			yield return go;
			foreach (Transform child in go.transform.children.ToList ())
				foreach (GameObject descendant in Hierarchy (child.gameObject, includeInactive))
					yield return descendant;
		}

		static List<MonoBehaviour> Behaviours ()
		{
			return objects.Where (go => go.activeInHierarchy).SelectMany (go => go.components.OfType<MonoBehaviour> ()).Where (b => b.enabled).ToList ();
		}

		internal static void Enable (GameObject go, Component only = null)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (MonoBehaviour behaviour in Hierarchy (go).SelectMany (o => o.components.OfType<MonoBehaviour> ()).Where (b => only == null || b == only).ToList ()) {
				if (!behaviour.awoken) {
					behaviour.awoken = true;
					Call (behaviour, "Awake");
				}
				if (behaviour.enabled)
					Call (behaviour, "OnEnable");
			}
		}

		internal static void Disable (GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (MonoBehaviour behaviour in Hierarchy (go).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ()) {
				if (behaviour.enabled && behaviour.awoken)
					Call (behaviour, "OnDisable");
			}
		}

		internal static GameObject Clone (GameObject original)
		{
			GameObject copy = Copy (original);
			copy.name += "(Clone)";
			if (!loading)
				Enable (copy);
			return copy;
		}

		static GameObject Copy (GameObject original)
		{
			GameObject copy = new GameObject (original.name) { tag = original.tag, active = original.active };
			// Only the local position and scale are copied, so the clone does not take the
			// original's rotation the way Unity's Instantiate does.
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components.Skip (1)) {
				Component clone = (Component)component.MemberwiseCloneComponent ();
				clone.gameObject = copy;
				if (clone is MonoBehaviour)
					((MonoBehaviour)clone).awoken = ((MonoBehaviour)clone).started = false;
				copy.components.Add (clone);
			}
			foreach (Transform child in original.transform.children)
				Copy (child.gameObject).transform.SetParent (copy.transform);
			return copy;
		}

		static void EndOfFrame ()
		{
			foreach (Object obj in destroyQueue.ToList ()) {
				destroyQueue.Remove (obj);
				if (obj is Component) {
					((Component)obj).gameObject.components.Remove ((Component)obj);
				} else if (!obj.destroyed) {
					DestroyNow ((GameObject)obj);
				}
			}
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				foreach (GameObject go in objects.Where (o => o.transform.parent == null).ToList ())
					DestroyNow (go);
				objects.Clear ();
				routines.Clear ();
				invokes.Clear ();
				uiClicks.Clear ();
				loading = true;
				scenes [scene] ();
				loading = false;
				foreach (GameObject go in objects.Where (o => o.transform.parent == null).ToList ())
					Enable (go);
			}
		}

		static void DestroyNow (GameObject go)
		{
			Disable (go);
			List<GameObject> all = Hierarchy (go, true).ToList ();
			foreach (MonoBehaviour behaviour in all.SelectMany (o => o.components.OfType<MonoBehaviour> ()).Where (b => b.awoken).ToList ())
				Call (behaviour, "OnDestroy");
			foreach (GameObject o in all) {
				o.destroyed = true;
				objects.Remove (o);
			}
			if (go.transform.parent != null)
				go.transform.parent.children.Remove (go.transform);
		}
	}
}
