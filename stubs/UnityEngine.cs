// Stand-in for Unity's engine (UnityEngine), which can't be had here: only the members that the
// scripts, the other stand-ins and the example call, and the player loop that the example runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A deep copy of the GameObject and its children, whose component fields that point inside
		// the copied hierarchy point at the copies.
		public static Object Instantiate(Object original) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			Copy(original is Component c ? c.gameObject : (GameObject)original, copies);
			foreach (Component copy in copies.Values.OfType<Component>())
				for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = field.GetValue(copy);
						if (value is Object[] array) {
							array = (Object[])array.Clone();
							for (int i = 0; i < array.Length; i++)
								if (array[i] != null && copies.ContainsKey(array[i])) array[i] = copies[array[i]];
							field.SetValue(copy, array);
						} else if (value is Object o && copies.ContainsKey(o)) field.SetValue(copy, copies[o]);
					}
			return copies[original];
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> copies) {
			// The copy keeps the original's name, unlike Unity, which appends "(Clone)".
			GameObject copy = (GameObject)original.MemberwiseClone();
			copies[original] = copy;
			copy.components = original.components.Select(c => {
				Component component = (Component)c.MemberwiseClone();
				copies[c] = component;
				// Copied components get no Awake here, while Unity runs Awake on an instantiated
				// object's scripts once it is active.
				PlayerLoop.components.Add(component);
				return component;
			}).ToList();
			copy.transform.children = new List<Transform>();
			foreach (Transform child in original.transform.children) Copy(child.gameObject, copies).transform.parent = copy.transform;
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Component {
			return PlayerLoop.components.OfType<T>().Where(c => c.gameObject.active).ToArray();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		bool activeSelf = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)components[0]; } }

		// Active when it and all its parents are.
		public bool active {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.active); }
			set { activeSelf = value; }
		}

		public void SetActiveRecursively(bool state) {
			activeSelf = state;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			PlayerLoop.components.Add(component);
			// Awake runs at once here even on an inactive GameObject, while Unity delays it until
			// the object first becomes active.
			component.Call("Awake", null);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() {
			if (!active) return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (Component component in components.ToArray()) component.Call(methodName, value);
		}

		public void BroadcastMessage(string methodName, object value = null) {
			if (!active) return;
			SendMessage(methodName, value);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		// SendMessage's delivery: the method of that name, public or not, without the argument when
		// it takes none, and run as a coroutine when it returns IEnumerator.
		internal void Call(string methodName, object value) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// A message with no method of that name is skipped silently, while Unity's SendMessage
			// by default logs an error when no component of the object receives it.
			if (method == null) return;
			object result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			if (result is IEnumerator routine) ((MonoBehaviour)this).StartCoroutine(routine);
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Collider : Behaviour { }

	public class Renderer : Component {
		public Material material;
	}

	public class MonoBehaviour : Behaviour {
		bool started;
		List<IEnumerator> routines;

		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) (routines ??= new List<IEnumerator>()).Add(routine);
		}

		// One frame: Start before the first Update, then Update, then the coroutines whose wait is over.
		internal void Tick() {
			if (!started) {
				started = true;
				Call("Start", null);
			}
			Call("Update", null);
			if (routines == null) return;
			foreach (IEnumerator routine in routines.ToArray())
				if (!(routine.Current is WaitForSeconds wait && wait.until > Time.time) && !routine.MoveNext()) routines.Remove(routine);
		}
	}

	// Unity's player loop, which the example runs frame by frame.
	public static class PlayerLoop {
		internal static List<Component> components = new List<Component>();

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				if (behaviour.enabled && behaviour.gameObject.active) behaviour.Tick();
		}
	}

	public class WaitForSeconds {
		internal float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public class Material : Object { }

	public class AudioClip : Object {
		public float length;
	}

	// The listener's volume: 0 silences every source without stopping it.
	public static class AudioListener {
		public static float volume = 1;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		bool playing;
		float startTime;

		public bool isPlaying { get { return playing && (loop || Time.time < startTime + clip.length); } }

		public void Play() {
			playing = true;
			startTime = Time.time;
			if (AudioListener.volume > 0) Debug.Log("music: " + clip.name);
		}
	}

	// Kept in a plain text file in the working directory, one key=value a line.
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				return prefs ??= File.Exists(path)
					? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
					: new Dictionary<string, int>();
			}
		}

		public static int GetInt(string key) { return Prefs.TryGetValue(key, out int value) ? value : 0; }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void Save() { File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value)); }
	}

	public enum SystemLanguage { Chinese, English }

	public static class Application {
		public static SystemLanguage systemLanguage {
			// Every language other than Chinese is reported as English, unlike Unity, which
			// reports many languages.
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English; }
		}

		public static void Quit() { Environment.Exit(0); }
	}

	// The Android side (its Java classes) isn't here: each call prints one line.
	public class AndroidJavaObject {
		string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public void Call(string methodName, params object[] args) { Console.WriteLine("android: " + className + "." + methodName); }
	}
}
