// Stand-in for the Unity engine, not the engine: objects, components and their scene, with only
// the members that the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		internal virtual bool Dead => destroyed;

		public static void Destroy (Object obj, float t = 0f)
		{
			if (t <= 0f) {
				Host.DestroyNow (obj);
			} else {
				Host.Later (t, () => Host.DestroyNow (obj));
			}
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) => Host.Instantiate ((GameObject)original, position, rotation);

		public static void DontDestroyOnLoad (Object target) => ((target as GameObject) ?? ((Component)target).gameObject).kept = true;

		// Active scene objects, or their components of type T.
		public static T[] FindObjectsOfType<T> () where T : Object => Host.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.Prepend<Object> (o)).OfType<T> ().ToArray ();

		// As in Unity, a destroyed object equals null.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = a is null || a.Dead, bNull = b is null || b.Dead;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) => !(a == b);

		public static implicit operator bool (Object o) => o != null;

		public override bool Equals (object other) => base.Equals (other);

		public override int GetHashCode () => base.GetHashCode ();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool kept;
		internal Action<GameObject> recipe;
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name) : this (name, true)
		{
		}

		internal GameObject (string name, bool inScene)
		{
			this.name = name;
			AddComponent<Transform> ();
			if (inScene) {
				Host.objects.Add (this);
			}
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		// Activation wakes the behaviours below: Awake the first time, then OnEnable.
		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) {
				Host.Wake (Tree ().ToList ());
			}
		}

		internal IEnumerable<GameObject> Tree () => transform.children.SelectMany (c => c.gameObject.Tree ()).Prepend (this);

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		// A Transform added to an object replaces its own, as a UI object's RectTransform does.
		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this };
			if (component is Transform t) {
				components.Remove (transform);
				transform = t;
			}
			components.Add (component);
			return component;
		}

		public static GameObject Find (string name) => Host.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);

		public static GameObject FindWithTag (string tag) => FindGameObjectWithTag (tag);

		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();

		public static GameObject[] FindGameObjectsWithTag (string tag) => Host.objects.Where (o => o.tag == tag && o.activeInHierarchy).ToArray ();

		// Calls the method on every behaviour here, with the value or, where it takes none, without.
		public void SendMessage (string methodName, object value)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ()) {
				Host.Call (behaviour, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal override bool Dead => destroyed || gameObject.destroyed;

		public string tag {
			get => gameObject.tag;
			set => gameObject.tag = value;
		}

		public override string name {
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke (string methodName, float time) => Host.Later (time, () => Host.Call (this, methodName, null));
	}

	// Position is the world position, following the parent (its rotation and scale are not applied).
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent {
			get => parentTransform;
			set => SetParent (value);
		}

		// The world position stays.
		public void SetParent (Transform newParent)
		{
			Vector3 world = position;
			parentTransform?.children.Remove (this);
			parentTransform = newParent;
			newParent?.children.Add (this);
			position = world;
		}

		// A copy, so that children may be destroyed while they are enumerated.
		public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();
	}

	public class RectTransform : Transform
	{
	}
}
