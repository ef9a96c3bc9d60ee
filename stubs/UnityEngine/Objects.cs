// Stand-in for the Unity engine, not Unity itself: the scene objects that the game's scripts use,
// written from their calls. Engine.cs runs their lifecycle and frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		public virtual string name { get; set; }

		internal bool destroyed;

		/// <summary>
		/// Copies the whole object with its children. Public and [SerializeField] fields are
		/// copied, and references into the copied tree point at the copy.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = copyTree(source, null, map);
			foreach (var pair in map.Where(p => p.Key is Component).ToList()) {
				for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (field.IsPublic || field.IsDefined(typeof(SerializeField))) {
							field.SetValue(pair.Value, remap(field.GetValue(pair.Key), map));
						}
					}
				}
			}
			if (copy.activeInHierarchy) {
				Engine.Enable(copy);
			}
			return (T)map[original];
		}

		private static GameObject copyTree(GameObject source, Transform parent, Dictionary<object, object> map) {
			var copy = new GameObject(source.name) { layer = source.layer };
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			((RectTransform)copy.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component component in source.components) {
				map[component] = copy.attach(component.GetType());
			}
			foreach (Transform child in source.transform.children) {
				copyTree(child.gameObject, copy.transform, map);
			}
			copy.activeSelf = source.activeSelf;
			return copy;
		}

		private static object remap(object value, Dictionary<object, object> map) {
			if (value != null && map.TryGetValue(value, out object copy)) {
				return copy;
			}
			// A button wired to a method of an object in the copy calls that method on the copy.
			if (value is Delegate call && call.Target != null && map.TryGetValue(call.Target, out object target)) {
				return Delegate.CreateDelegate(call.GetType(), target, call.Method);
			}
			return value;
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			Engine.Destroy(obj);
		}

		public static void DestroyImmediate(Object obj) {
			Engine.DestroyImmediate(obj);
		}

		public static T FindObjectOfType<T>() where T : Object {
			return Transform.roots_s.Select(root => root.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
		}
	}

	public sealed class GameObject : Object {

		internal readonly List<Component> components = new List<Component>();

		/// <summary>
		/// Every object gets a RectTransform, so UI code can cast any transform to one.
		/// </summary>
		public Transform transform { get; }

		public bool activeSelf { get; internal set; } = true;

		public int layer { get; set; }

		public GameObject(string name = "GameObject") {
			this.name = name;
			transform = new RectTransform { gameObject = this };
			Transform.roots_s.Add(transform);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!wasActive && activeInHierarchy) {
				Engine.Enable(this);
			}
		}

		public T AddComponent<T>() where T : Component {
			Component component = attach(typeof(T));
			if (activeInHierarchy) {
				Engine.Awaken(component);
			}
			return (T)component;
		}

		internal Component attach(Type type) {
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() {
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var found = new List<T>();
			collect(found, includeInactive);
			return found.ToArray();
		}

		internal void collect<T>(List<T> found, bool includeInactive) {
			if (destroyed || !includeInactive && !activeInHierarchy) {
				return;
			}
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) {
				child.gameObject.collect(found, includeInactive);
			}
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void GetComponentsInChildren<T>(List<T> results) {
			results.Clear();
			gameObject.collect(results, false);
		}
	}

	public class Behaviour : Component {

		public bool enabled { get; set; } = true;

		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour {

		public void StartCoroutine(System.Collections.IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}
	}

	public class Transform {

		internal static readonly List<Transform> roots_s = new List<Transform>();

		internal readonly List<Transform> children = new List<Transform>();

		public GameObject gameObject { get; internal set; }

		public Transform parent { get; private set; }

		/// <summary>
		/// Relative to the parent; only positions add up, scales do not.
		/// </summary>
		internal Vector3 localPosition;

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 localScale = new Vector3(1, 1, 1);

		public void SetParent(Transform parent, bool worldPositionStays = true) {
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 world = position;
			(this.parent?.children ?? roots_s).Remove(this);
			this.parent = parent;
			(parent?.children ?? roots_s).Add(this);
			if (worldPositionStays) {
				position = world;
			}
			if (!wasActive && gameObject.activeInHierarchy) {
				Engine.Enable(gameObject);
			}
		}
	}

	public class RectTransform : Transform {

		public Vector2 sizeDelta;

		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = value; }
		}
	}

}
