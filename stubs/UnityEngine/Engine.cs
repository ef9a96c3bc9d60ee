// Stand-in for the Unity engine, not Unity itself: the frame loop and lifecycle calls. The host
// (example/ or a test) calls Engine.Frame where Unity would run its player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.UI;

namespace UnityEngine {

	public static class Engine {

		private class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeAt;
		}

		private static readonly List<Routine> routines_s = new List<Routine>();
		private static readonly List<Object> toDestroy_s = new List<Object>();
		internal static readonly List<Graphic> dirty_s = new List<Graphic>();
		private static float time_s;

		/// <summary>
		/// Forgets every object, so the host can build a new scene.
		/// </summary>
		public static void Reset() {
			Transform.roots_s.Clear();
			routines_s.Clear();
			toDestroy_s.Clear();
			dirty_s.Clear();
			Time.timeScale = 1;
		}

		/// <summary>
		/// One frame of the given real seconds: Start and Update, due coroutines, destroys, then
		/// rebuilding changed graphics.
		/// </summary>
		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			time_s += Time.deltaTime;
			var behaviours = new List<Behaviour>();
			foreach (Transform root in Transform.roots_s.ToArray()) {
				root.gameObject.collect(behaviours, false);
			}
			foreach (Behaviour behaviour in behaviours) {
				if (behaviour.destroyed || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy) {
					continue;
				}
				if (!behaviour.started) {
					behaviour.started = true;
					call(behaviour, "Start");
				}
				call(behaviour, "Update");
			}
			foreach (Routine routine in routines_s.ToArray()) {
				if (routine.owner.destroyed) {
					routines_s.Remove(routine);
				} else if (routine.resumeAt <= time_s) {
					step(routine);
				}
			}
			while (toDestroy_s.Count > 0) {
				Object obj = toDestroy_s[0];
				toDestroy_s.RemoveAt(0);
				destroyNow(obj);
			}
			// A graphic changed while hidden is rebuilt once it is shown.
			foreach (Graphic graphic in dirty_s.ToArray()) {
				if (graphic.destroyed) {
					dirty_s.Remove(graphic);
				} else if (graphic.gameObject.activeInHierarchy) {
					dirty_s.Remove(graphic);
					graphic.Rebuild();
				}
			}
			Input.mouseDownThisFrame = Input.mouseUpThisFrame = false;
		}

		internal static void Enable(GameObject gameObject) {
			foreach (Component component in gameObject.components.ToArray()) {
				Awaken(component);
			}
			foreach (Transform child in gameObject.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) {
					Enable(child.gameObject);
				}
			}
		}

		/// <summary>
		/// Awake the first time a behaviour is active, then OnEnable each time.
		/// </summary>
		internal static void Awaken(Component component) {
			if (!(component is Behaviour behaviour) || !behaviour.enabled) {
				return;
			}
			if (!behaviour.awoken) {
				behaviour.awoken = true;
				call(behaviour, "Awake");
			}
			call(behaviour, "OnEnable");
		}

		/// <summary>
		/// Scripts declare their messages without overriding anything, so they are found by name.
		/// </summary>
		private static void call(object target, string message) {
			MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try {
				method?.Invoke(target, null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			var routine = new Routine { owner = owner, body = body };
			routines_s.Add(routine);
			step(routine);
		}

		private static void step(Routine routine) {
			if (!routine.body.MoveNext()) {
				routines_s.Remove(routine);
				return;
			}
			routine.resumeAt = time_s + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
		}

		internal static void Destroy(Object obj) {
			toDestroy_s.Add(obj);
		}

		internal static void DestroyImmediate(Object obj) {
			destroyNow(obj);
		}

		private static void destroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			obj.destroyed = true;
			if (obj is GameObject gameObject) {
				(gameObject.transform.parent?.children ?? Transform.roots_s).Remove(gameObject.transform);
				foreach (Component component in gameObject.components.ToArray()) {
					destroyNow(component);
				}
				foreach (Transform child in gameObject.transform.children.ToArray()) {
					destroyNow(child.gameObject);
				}
			} else if (obj is Component component) {
				component.gameObject.components.Remove(component);
				call(component, "OnDestroy");
			}
		}
	}

	public static class Time {

		/// <summary>
		/// The frame's seconds times timeScale.
		/// </summary>
		public static float deltaTime { get; internal set; }

		public static float timeScale = 1;

		public static float fixedDeltaTime = .02f;
	}

	public static class Input {

		/// <summary>
		/// Set by the host for the coming frame; cleared after it.
		/// </summary>
		public static bool mouseDownThisFrame, mouseUpThisFrame;

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseDownThisFrame;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && mouseUpThisFrame;
		}
	}

	public class WaitForSeconds {

		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

}
