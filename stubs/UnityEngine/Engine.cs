// Stand-in for the Unity engine, not the engine: values, time, input, resources, scenes and the
// components that the game's scripts use, each doing only what its callers need.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityStandardAssets.CrossPlatformInput;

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

		public float magnitude => (float)Math.Sqrt (x * x + y * y);
		public Vector2 normalized => magnitude > 0f ? this * (1f / magnitude) : this;

		public static Vector2 operator * (Vector2 v, float d) => new Vector2 (v.x * d, v.y * d);

		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);

		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);

		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);

		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0f);

		public override string ToString () => $"({x:0.##}, {y:0.##})";
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
	}

	// Rotations are kept as their Euler angles: the game turns things about z only.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion ();

		public static Quaternion Euler (float x, float y, float z) => new Quaternion { eulerAngles = new Vector3 (x, y, z) };
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color yellow => new Color (1f, 1f, 0f, 1f);
		public static Color magenta => new Color (1f, 0f, 1f, 1f);
	}

	public static class Mathf
	{
		public static float Abs (float f) => Math.Abs (f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);

		/// <summary>
		/// Never returns max here, while Unity's float Range can return max.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}

	// Game time is scaled by timeScale; real time is not.
	public static class Time
	{
		internal static double now, realNow;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard error here rather than to Unity's console, which keeps logs apart
		/// from the standard output that the example program prints.
		/// </summary>
		public static void Log (object message) => Console.Error.WriteLine (message);
	}

	public static class Input
	{
		/// <summary>
		/// Reads the virtual buttons set through CrossPlatformInputManager, where Unity's Input
		/// reads the buttons of its own input settings.
		/// </summary>
		public static bool GetButtonUp (string buttonName) => CrossPlatformInputManager.GetButtonUp (buttonName);
	}

	public static class Application
	{
		/// <summary>
		/// The working directory here; Unity gives a per-user folder for the application.
		/// </summary>
		public static string persistentDataPath = Directory.GetCurrentDirectory ();
	}

	// Loads the prefabs that the host registered; a prefab is in no scene.
	public static class Resources
	{
		public static Object Load (string path) => Host.prefabs.GetValueOrDefault (path);
	}

	public class TextAsset : Object
	{
		public TextAsset (string text)
		{
			this.text = text;
		}

		public string text { get; }

		public override string ToString () => text;
	}

	public class HideInInspector : Attribute
	{
	}

	// No player is signed in: a report is logged and fails.
	public static class Social
	{
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log ("Social.ReportProgress " + achievementID + " " + progress);
			callback (false);
		}
	}

	public class Camera : Behaviour
	{
		public float aspect;
	}

	// Keeps the parameters set; it animates nothing.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float> ();
		public float speed = 1f;

		public void SetBool (string name, bool value) => parameters [name] = value ? 1f : 0f;

		public void SetFloat (string name, float value) => parameters [name] = value;

		public void SetTrigger (string name) => parameters [name] = 1f;

		public bool GetBool (string name) => GetFloat (name) != 0f;

		public float GetFloat (string name) => parameters.GetValueOrDefault (name);

		public void StartPlayback ()
		{
		}

		public void Stop ()
		{
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// A source plays for its clip's length of real time.
	public class AudioSource : Behaviour
	{
		double end;
		public AudioClip clip;
		public float pitch = 1f;
		public bool isPlaying => Time.realNow < end;

		public void Play () => end = Time.realNow + clip.length;
	}

	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	// Forces change the velocity; nothing moves by it.
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public bool isKinematic;

		public void AddForce (Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity += force * ((mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) / mass);
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1f, 1f);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public struct ContactPoint2D
	{
		public Vector2 normal;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public ContactPoint2D[] contacts;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int (LayerMask mask) => mask.value;

		public static implicit operator LayerMask (int value) => new LayerMask { value = value };
	}

	public static class Physics2D
	{
		// The first enabled collider on a layer of the mask that the circle touches.
		public static Collider2D OverlapCircle (Vector2 point, float radius, int layerMask)
		{
			// Colliders count here as centred on the object, unrotated and unscaled; Unity applies
			// the collider's offset and the object's rotation and scale.
			foreach (GameObject o in Host.objects.Where (o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0)) {
				Vector2 centre = o.transform.position;
				foreach (Collider2D collider in o.components.OfType<Collider2D> ().Where (c => c.enabled)) {
					if (collider is BoxCollider2D box) {
						float dx = Math.Max (Math.Abs (point.x - centre.x) - box.size.x / 2f, 0f), dy = Math.Max (Math.Abs (point.y - centre.y) - box.size.y / 2f, 0f);
						if (dx * dx + dy * dy <= radius * radius) {
							return collider;
						}
					} else if (collider is CircleCollider2D circle && (point - centre).magnitude <= radius + circle.radius) {
						return collider;
					}
				}
			}
			return null;
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color (1f, 1f, 1f, 1f);
	}

	public class Sprite : Object
	{
	}

	public class ParticleSystem : Component
	{
		bool emitting = true;
		public float duration = 1f;
		public Color startColor;
		public bool isPlaying { get; private set; }
		public EmissionModule emission => new EmissionModule { system = this };

		/// <summary>
		/// isPlaying never turns false again here, unlike Unity, where it does once the system
		/// stops.
		/// </summary>
		public void Play () => isPlaying = true;

		// A copy that writes through to its system.
		public struct EmissionModule
		{
			internal ParticleSystem system;

			public bool enabled {
				get => system.emitting;
				set => system.emitting = value;
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = string.Empty;
	}

	public class Selectable : Component
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// The old scene is torn down and the new one built before this returns, unlike Unity,
		/// where the load finishes in the next frame.
		/// </summary>
		public static void LoadScene (int sceneBuildIndex) => Host.Load (sceneBuildIndex);
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	// Virtual axes and buttons that the host sets; a button's down or up lasts one frame.
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		static readonly HashSet<string> down = new HashSet<string> (), up = new HashSet<string> ();

		public static float GetAxis (string name) => axes.GetValueOrDefault (name);

		public static bool GetButtonDown (string name) => down.Contains (name);

		public static bool GetButtonUp (string name) => up.Contains (name);

		public static void SetAxis (string name, float value) => axes [name] = value;

		public static void SetButtonDown (string name) => down.Add (name);

		public static void SetButtonUp (string name) => up.Add (name);

		internal static void EndFrame ()
		{
			down.Clear ();
			up.Clear ();
		}

		internal static void Clear ()
		{
			axes.Clear ();
			EndFrame ();
		}
	}
}
