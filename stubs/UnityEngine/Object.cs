// Stand-in for the Unity engine's scene objects (UnityEngine): GameObject, Component, Transform and MonoBehaviour, as the game's scripts call them; not the real engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Unlike in Unity, == is not overloaded here, so a destroyed object does not compare equal to
	/// null.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static Object Instantiate (Object original)
		{
			// Only a GameObject can be cloned here; Unity's Instantiate also accepts a component
			// and clones its object.
			return UnityPlayer.Clone ((GameObject)original);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation argument is ignored here, while Unity applies it to the copy.
			GameObject copy = (GameObject)Instantiate (original);
			copy.transform.position = position;
			return copy;
		}

		public static void Destroy (Object obj)
		{
			if (obj != null)
				UnityPlayer.destroyQueue.Add (obj);
		}

		public override string ToString ()
		{
			return name;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true;
		internal List<Component> components = new List<Component> ();

		public GameObject () : this ("New Game Object")
		{
		}

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			UnityPlayer.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			if (!UnityPlayer.loading)
				UnityPlayer.Enable (this, component);
			return component;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> ()
		{
			return UnityPlayer.Hierarchy (this).SelectMany (go => go.components.OfType<T> ()).FirstOrDefault ();
		}

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			if (!value)
				UnityPlayer.Disable (this);
			active = value;
			if (value)
				UnityPlayer.Enable (this);
		}

		public void SendMessage (string methodName)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ())
				UnityPlayer.Call (behaviour, methodName);
		}

		public static GameObject Find (string name)
		{
			string[] parts = name.TrimStart ('/').Split (new[] { '/' }, 2);
			foreach (GameObject go in UnityPlayer.objects.ToList ()) {
				if (go.name != parts [0] || !go.activeInHierarchy || (name.StartsWith ("/") && go.transform.parent != null))
					continue;
				Transform found = parts.Length == 1 ? go.transform : go.transform.Find (parts [1]);
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return UnityPlayer.objects.Where (go => go.tag == tag && go.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public new string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		internal object MemberwiseCloneComponent ()
		{
			return MemberwiseClone ();
		}

		public T GetComponentInChildren<T> ()
		{
			return gameObject.GetComponentInChildren<T> ();
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		internal Vector3 angles;
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 position {
			// World position here is the parents' positions added up, with no rotation or scale
			// applied, unlike Unity.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value); }
		}

		public void SetParent (Transform newParent)
		{
			Vector3 world = position;
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add (this);
			position = world;
		}

		public void Rotate (Vector3 eulerAngles)
		{
			// Angles are only summed here, whereas Unity composes the rotation in local space.
			angles += eulerAngles;
		}

		public Transform Find (string path)
		{
			if (path.StartsWith ("/"))
				return GameObject.Find (path) != null ? GameObject.Find (path).transform : null;
			Transform current = this;
			foreach (string part in path.Split ('/')) {
				current = current.children.FirstOrDefault (child => child.name == part);
				if (current == null)
					return null;
			}
			return current;
		}

		public Transform FindChild (string path)
		{
			return Find (path);
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToList ().GetEnumerator ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void StartCoroutine (IEnumerator routine)
		{
			UnityPlayer.StartCoroutine (this, routine);
		}

		public void Invoke (string methodName, float time)
		{
			UnityPlayer.invokes.Add (new UnityPlayer.Invocation { owner = this, method = methodName, at = Time.time + time, rate = -1 });
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			UnityPlayer.invokes.Add (new UnityPlayer.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke (string methodName)
		{
			UnityPlayer.invokes.RemoveAll (invocation => invocation.owner == this && invocation.method == methodName);
		}
	}
}
