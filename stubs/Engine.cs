// A plain stand-in for Unity, not Unity itself: objects, behaviours, coroutines and the frame loop,
// with only the members that src/, the example and the tests call. Members marked host-side are
// not Unity's: the host (the example or a test) uses them to run frames and to do what a level
// file or the inspector would. Transforms keep world values; a parent counts only for being
// active and for Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public string name;

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => (Alive(a) || Alive(b)) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj) {
			Host.destroyQueue.Add(obj);
		}
		public static T FindObjectOfType<T>() where T : Object => Host.Live().OfType<T>().FirstOrDefault();
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			Host.objects.Add(this);
			AddComponent<Transform>();
		}
		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			activeSelf = value;
			Host.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
		}
		/// <summary>
		/// Null strings, arrays and [Serializable] classes in serialized fields get empty values, as
		/// Unity's loader leaves them.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			foreach (FieldInfo f in Host.Fields(typeof(T))) {
				Type type = f.FieldType;
				if (f.GetValue(component) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) {
					continue;
				}
				if (type == typeof(string)) {
					f.SetValue(component, string.Empty);
				}
				else if (type.IsArray) {
					f.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
				}
				else if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type)) {
					f.SetValue(component, Activator.CreateInstance(type));
				}
			}
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 eulerAngles;
		public Vector3 localScale = Vector3.one;
		public Transform parent;
		public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
		/// <summary>Turns about one of the principal axes.</summary>
		public void Rotate(Vector3 axis, float angle) {
			eulerAngles += axis * angle;
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.Log("Coroutine couldn't be started because " + gameObject.name + " is inactive");
				return null;
			}
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(coroutine);
			coroutine.Resume();
			return coroutine;
		}
		public void StopAllCoroutines() {
			Host.coroutines.RemoveAll(c => c.owner == this);
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int steps;

		/// <summary>
		/// Runs to the next yield. A routine that ends resumes at once those that yielded it.
		/// </summary>
		internal void Resume() {
			steps++;
			if (!routine.MoveNext()) {
				Host.coroutines.Remove(this);
				foreach (Coroutine waiting in Host.coroutines.Where(c => c.wait == this).ToList()) {
					waiting.Resume();
				}
				return;
			}
			wait = routine.Current;
			if (wait is WaitForSeconds seconds) {
				until = Time.time + seconds.seconds;
			}
			if (wait is Coroutine child && !Host.coroutines.Contains(child)) {
				Resume();
			}
		}
	}
	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
	public class WaitForEndOfFrame {
	}

	/// <summary>
	/// Host-side: the loaded objects and the frame loop that Unity's player runs.
	/// </summary>
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static string levelToLoad;
		internal static bool additive;
		internal static int frame;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>Host-side: destroys every object and starts time, input and levels anew.</summary>
		public static void Reset() {
			objects.ToList().ForEach(Kill);
			destroyQueue.Clear();
			touching.Clear();
			Input.Clear();
			levelToLoad = null;
			Application.loadedLevelName = string.Empty;
			Time.time = 0f;
			frame = 0;
		}

		/// <summary>
		/// Host-side: fills a field by name, as a level file or the inspector would, then sends
		/// OnValidate to the component.
		/// </summary>
		public static T Set<T>(this T component, string field, object value) where T : Component {
			Fields(component.GetType()).First(f => f.Name == field).SetValue(component, value);
			Send(component, "OnValidate");
			return component;
		}

		/// <summary>Host-side: runs one frame that lasts deltaTime seconds.</summary>
		public static void Step(float deltaTime) {
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> behaviours = Live().OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken)) {
				b.awoken = true;
				Send(b, "Awake");
			}
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy)) {
				b.started = true;
				if (Send(b, "Start") is IEnumerator routine) {
					b.StartCoroutine(routine);
				}
			}
			Triggers();
			foreach (MonoBehaviour b in Live().OfType<MonoBehaviour>().Where(b => b.started).ToList()) {
				if (b.gameObject.activeInHierarchy) {
					Send(b, "Update");
				}
			}
			Resume(c => c.wait == null || c.wait is WaitForSeconds && Time.time >= c.until);
			Resume(c => c.wait is WaitForEndOfFrame);
			destroyQueue.ToList().ForEach(Kill);
			destroyQueue.Clear();
			if (levelToLoad != null) {
				if (!additive) {
					objects.ToList().ForEach(Kill);
				}
				Application.loadedLevelName = levelToLoad;
				levelToLoad = null;
			}
		}

		internal static IEnumerable<Component> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components);

		internal static IEnumerable<FieldInfo> Fields(Type type) {
			for (; type != null; type = type.BaseType) {
				foreach (FieldInfo f in type.GetFields(Members)) {
					yield return f;
				}
			}
		}

		/// <summary>Calls a message method, private ones and those of base classes included.</summary>
		static object Send(Component component, string message, params object[] args) {
			for (Type type = component.GetType(); type != null; type = type.BaseType) {
				MethodInfo method = type.GetMethod(message, Members);
				if (method != null) {
					return method.Invoke(component, args);
				}
			}
			return null;
		}

		/// <summary>Resumes, once each, the coroutines that were ready when the phase began.</summary>
		static void Resume(Func<Coroutine, bool> ready) {
			foreach ((Coroutine c, int steps) in coroutines.Where(ready).Select(c => (c, c.steps)).ToList()) {
				if (coroutines.Contains(c) && c.steps == steps) {
					c.Resume();
				}
			}
		}

		static void Triggers() {
			List<Collider> colliders = Live().OfType<Collider>().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Overlaps(colliders[j])) {
						now.Add((colliders[i], colliders[j]));
					}
				}
			}
			foreach ((Collider a, Collider b) in now.Except(touching).ToList()) {
				Tell(a, b, "OnTriggerEnter");
			}
			foreach ((Collider a, Collider b) in touching.Except(now).ToList()) {
				Tell(a, b, "OnTriggerExit");
			}
			touching = now;
		}
		static void Tell(Collider a, Collider b, string message) {
			foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>().Where(m => m.gameObject == a.gameObject || m.gameObject == b.gameObject).ToList()) {
				Send(m, message, m.gameObject == a.gameObject ? b : a);
			}
		}

		static void Kill(Object obj) {
			obj.destroyed = true;
			if (obj is Component component) {
				component.gameObject.components.Remove(component);
			}
			if (obj is GameObject gameObject) {
				objects.Remove(gameObject);
				gameObject.components.ForEach(c => c.destroyed = true);
				objects.Where(o => ReferenceEquals(o.transform.parent, gameObject.transform)).ToList().ForEach(Kill);
			}
			coroutines.RemoveAll(c => c.owner.destroyed);
		}
	}
}
