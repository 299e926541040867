// Stand-in for the Unity engine, not the engine: the engine's own part that runs the scripts.
// The host registers the scenes and prefabs, runs frames and passes contacts. No rendering and no
// physics simulation: positions change only through the scripts and the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
	public enum Phase
	{
		Enter,
		Stay,
		Exit
	}

	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
		static readonly List<(double due, Action action)> timers = new List<(double, Action)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		public static void Scene (int buildIndex, Action builder) => scenes [buildIndex] = builder;

		public static void Prefab (string path, Action<GameObject> recipe) => prefabs [path] = new GameObject (path, false) { recipe = recipe };

		// Frames of Time.fixedDeltaTime, one at least.
		public static void Step (float seconds)
		{
			for (int n = Math.Max (1, (int)Math.Round (seconds / Time.fixedDeltaTime)); n > 0; n--) {
				Frame ();
			}
		}

		/// <summary>
		/// Each frame runs one FixedUpdate and one Update, unlike Unity, where fixed steps run
		/// apart from rendered frames and may be none or several per frame.
		/// </summary>
		static void Frame ()
		{
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.realNow += Time.fixedDeltaTime;
			// Behaviours that a Start makes start in the same frame.
			for (List<MonoBehaviour> starting; (starting = Running ().Where (b => !b.started).ToList ()).Count > 0;) {
				foreach (MonoBehaviour behaviour in starting) {
					behaviour.started = true;
					Call (behaviour, "Start", null);
				}
			}
			if (Time.timeScale > 0f) {
				Run ("FixedUpdate");
			}
			Run ("Update");
			foreach (var timer in timers.Where (t => t.due <= Time.now + 1e-6).ToList ()) {
				timers.Remove (timer);
				timer.action ();
			}
			CrossPlatformInputManager.EndFrame ();
		}

		static List<MonoBehaviour> Running () => objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).Where (b => b.enabled).ToList ();

		static void Run (string method)
		{
			foreach (MonoBehaviour behaviour in Running ()) {
				if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
					Call (behaviour, method, null);
				}
			}
		}

		// The messages that Unity's physics sends when a and b start, go on or stop touching.
		public static void Contact (GameObject a, GameObject b, Phase phase)
		{
			Collider2D colliderA = a.GetComponent<Collider2D> (), colliderB = b.GetComponent<Collider2D> ();
			if (!a.activeInHierarchy || !b.activeInHierarchy || colliderA == null || colliderB == null || !colliderA.enabled || !colliderB.enabled) {
				return;
			}
			bool trigger = colliderA.isTrigger || colliderB.isTrigger;
			Touch (a, b, colliderB, trigger, phase);
			Touch (b, a, colliderA, trigger, phase);
		}

		static void Touch (GameObject self, GameObject other, Collider2D otherCollider, bool trigger, Phase phase)
		{
			if (trigger) {
				self.SendMessage ("OnTrigger" + phase + "2D", otherCollider);
			} else {
				Vector2 normal = ((Vector2)(self.transform.position - other.transform.position)).normalized;
				self.SendMessage ("OnCollision" + phase + "2D", new Collision2D { gameObject = other, contacts = new [] { new ContactPoint2D { normal = normal } } });
			}
		}

		// Destroys every object, kept ones too, and forgets time, input, scenes and prefabs.
		public static void Reset ()
		{
			objects.ToList ().ForEach (DestroyNow);
			scenes.Clear ();
			prefabs.Clear ();
			timers.Clear ();
			Time.now = Time.realNow = 0;
			Time.timeScale = 1f;
			CrossPlatformInputManager.Clear ();
		}

		internal static void Load (int buildIndex)
		{
			objects.Where (o => !Kept (o)).ToList ().ForEach (DestroyNow);
			int first = objects.Count;
			scenes [buildIndex] ();
			Wake (objects.Skip (first).ToList ());
		}

		static bool Kept (GameObject o) => o.kept || (o.transform.parent != null && Kept (o.transform.parent.gameObject));

		internal static GameObject Instantiate (GameObject prefab, Vector3 position, Quaternion rotation)
		{
			int first = objects.Count;
			GameObject clone = new GameObject (prefab.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			prefab.recipe (clone);
			Wake (objects.Skip (first).ToList ());
			return clone;
		}

		internal static void Wake (List<GameObject> list)
		{
			foreach (GameObject o in list.Where (o => !o.destroyed && o.activeInHierarchy)) {
				foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour> ().ToList ()) {
					if (!behaviour.awoken) {
						behaviour.awoken = true;
						Call (behaviour, "Awake", null);
					}
					if (behaviour.enabled) {
						Call (behaviour, "OnEnable", null);
					}
				}
			}
		}

		internal static void DestroyNow (Object target)
		{
			if (target.destroyed) {
				return;
			}
			target.destroyed = true;
			if (target is Component component) {
				component.gameObject.components.Remove (component);
			} else if (target is GameObject o) {
				objects.Remove (o);
				o.transform.children.ToList ().ForEach (c => DestroyNow (c.gameObject));
				o.transform.parent?.children.Remove (o.transform);
			}
		}

		internal static void Later (float seconds, Action action) => timers.Add ((Time.now + seconds, action));

		internal static void Call (MonoBehaviour behaviour, string name, object value)
		{
			if (behaviour.Dead) {
				return;
			}
			Type type = behaviour.GetType ();
			if (!methods.TryGetValue ((type, name), out MethodInfo method)) {
				method = methods [(type, name)] = type.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			try {
				// A behaviour without the method is skipped silently; for SendMessage this differs
				// from Unity, which by default logs an error when no behaviour receives the
				// message.
				method?.Invoke (behaviour, method.GetParameters ().Length == 0 ? null : new [] { value });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}
	}
}
