// Stand-in for the Unity engine's values and built-in components (UnityEngine): vectors, colours, cameras, renderers, colliders, sprites and audio; not the real engine.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString ()
		{
			return string.Format ("(x:{0:0.###}, y:{1:0.###}, width:{2:0.###}, height:{3:0.###})", x, y, width, height);
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// This stub fixes orthographicSize at 8, while in Unity it is a settable camera property;
		/// ViewportToWorldPoint below also assumes an orthographic camera, whereas Unity handles
		/// perspective cameras too.
		/// </summary>
		const float orthographicSize = 8;
		public Rect rect = new Rect (0, 0, 1, 1);
		public float nearClipPlane = 0.3f;

		public static Camera main {
			// Unity returns the first enabled camera tagged MainCamera, but this stub checks
			// neither whether the camera is enabled nor whether its object is active.
			get { return UnityPlayer.objects.Where (go => go.tag == "MainCamera").Select (go => go.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}

		public Vector3 ViewportToWorldPoint (Vector3 position)
		{
			float aspect = Screen.width * rect.width / (Screen.height * rect.height);
			return transform.position + new Vector3 ((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
		}
	}

	public class Material
	{
		public Color color = new Color (1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public int sortingOrder;
	}

	public class Sprite : Object
	{
		/// <summary>
		/// The rect and pivot arguments are ignored here, whereas Unity cuts the sprite from that
		/// rect of the texture around that pivot.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { name = texture.name };
		}
	}

	public class Texture2D : Object
	{
		public int width = 1;
		public int height = 1;
	}

	public class Collider2D : Behaviour
	{
	}

	public class CircleCollider2D : Collider2D
	{
	}

	public class BoxCollider2D : Collider2D
	{
	}

	public class Rigidbody2D : Component
	{
		public float angularVelocity;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play ()
		{
			if (clip == null)
				return;
			isPlaying = true;
			Console.WriteLine ("[audio] " + name + " plays " + clip.name);
		}

		public void Pause ()
		{
			if (!isPlaying)
				return;
			isPlaying = false;
			Console.WriteLine ("[audio] " + name + " pauses " + clip.name);
		}

		public void Stop ()
		{
			if (!isPlaying)
				return;
			isPlaying = false;
			Console.WriteLine ("[audio] " + name + " stops " + clip.name);
		}

		public void PlayOneShot (AudioClip oneShot)
		{
			Console.WriteLine ("[audio] " + name + " plays once " + oneShot.name);
		}
	}
}
