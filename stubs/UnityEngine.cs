// Stand-in for the Unity engine, not Unity: only the members that src/ and example/ call, plus the
// engine's own part (Engine) that loads scenes, wakes, starts and updates their objects and resumes
// coroutines on a simulated clock. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		// As in Unity, an object of a scene that was unloaded equals null.
		public static bool operator ==(Object a, Object b) {
			return Dead(a) ? Dead(b) : (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		static bool Dead(Object o) {
			return (object)o == null || o.destroyed;
		}

		/// <summary>
		/// Copies a GameObject with its components, their arrays copied and not shared, into the scene and
		/// wakes the copy.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject copy = (GameObject)original.MemberwiseClone();
			copy.components = new List<Component>();
			foreach(Component c in ((GameObject)original).components) {
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				foreach(FieldInfo f in k.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
					if(f.GetValue(k) is Array) {
						f.SetValue(k, ((Array)f.GetValue(k)).Clone());
					}
				}
				copy.components.Add(k);
			}
			Engine.objects.Add(copy);
			Engine.Wake(copy);
			return copy;
		}
	}

	public class GameObject : Object {
		public bool active = true;
		internal bool live;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform {
			get { return GetComponent<Transform>(); }
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Awake runs at once on an object that is already woken, else when its scene loads.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if(live) {
				Engine.Call(c, "Awake");
			}
			return c;
		}

		public void SetActiveRecursively(bool state) {
			active = state;
			foreach(Transform child in transform.children) {
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(g => g.active && g.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}
	}

	public class Transform : Component {
		public Vector3 position;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			set { value.children.Add(this); }
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.Step(new Coroutine { routine = routine });
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal float at;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}

		public static Color white {
			get { return new Color(1f, 1f, 1f); }
		}
	}

	public class AudioClip : Object {
		public float length;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		float end;

		public bool isPlaying {
			get { return Time.time < end; }
		}

		public void Play() {
			end = Time.time + clip.length;
		}
	}

	public enum KeyCode {
		Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow,
		Q, W, E, A, S, D, F, U, I, O, H, J, K, L,
		JoystickButton0, JoystickButton6,
		Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button9,
		Joystick2Button0, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4, Joystick2Button5, Joystick2Button9
	}

	/// <summary>
	/// Keys, axes and joystick names are set by the caller; a pressed key is down for the next frame only.
	/// </summary>
	public static class Input {
		public static string[] joysticks = new string[0];
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static List<KeyCode> down = new List<KeyCode>(), next = new List<KeyCode>();

		public static void Press(KeyCode key) {
			next.Add(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return down.Contains(key);
		}

		public static float GetAxis(string axisName) {
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static string[] GetJoystickNames() {
			return joysticks;
		}
	}

	public static class Time {
		public static float time;
	}

	public static class Resources {
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// A prefab is an asset, not part of any scene.
		public static void Register(string path, GameObject prefab) {
			Engine.objects.Remove(prefab);
			assets[path] = prefab;
		}

		public static Object Load(string path) {
			Object asset;
			assets.TryGetValue(path, out asset);
			return asset;
		}
	}

	public static class Application {
		public static string loadedLevelName;
		public static bool quit;

		public static void LoadLevel(string name) {
			Engine.level = name;
		}

		public static void Quit() {
			quit = true;
			Engine.Log("quit");
		}

		public static void OpenURL(string url) {
			Engine.Log("open " + url);
		}
	}

	public static class Debug {
		public static void LogError(object message) {
			Engine.Log("error: " + message);
		}

		public static void LogWarning(object message) {
			Engine.Log("warning: " + message);
		}
	}

	/// <summary>
	/// The engine's own part: the scenes by name, the loaded scene's objects, what was recorded, and the
	/// frame loop, 64 frames to a second of the simulated clock.
	/// </summary>
	public static class Engine {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		public static List<string> log = new List<string>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static string level;

		public static void Run(float seconds) {
			for(float end = Time.time + seconds; Time.time < end; ) {
				Frame();
			}
		}

		/// <summary>
		/// Start once before the first Update of each active MonoBehaviour, then the due coroutines, then
		/// the level asked for during the frame.
		/// </summary>
		public static void Frame() {
			Time.time += 1f / 64f;
			Input.down = Input.next;
			Input.next = new List<KeyCode>();
			foreach(GameObject g in objects.ToArray()) {
				if(!g.active) {
					continue;
				}
				foreach(MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) {
					if(!b.started) {
						b.started = true;
						Call(b, "Start");
					}
					Call(b, "Update");
				}
			}
			foreach(Coroutine c in routines.ToArray()) {
				if(c.at <= Time.time) {
					Step(c);
				}
			}
			if(level != null) {
				Load();
			}
		}

		// The old scene's objects and coroutines are dropped, the new one is built and woken.
		static void Load() {
			foreach(GameObject g in objects) {
				g.destroyed = true;
				foreach(Component c in g.components) {
					c.destroyed = true;
				}
			}
			objects.Clear();
			routines.Clear();
			Application.loadedLevelName = level;
			level = null;
			scenes[Application.loadedLevelName]();
			foreach(GameObject g in objects.ToArray()) {
				Wake(g);
			}
		}

		internal static void Wake(GameObject g) {
			g.live = true;
			foreach(Component c in g.components.ToArray()) {
				Call(c, "Awake");
			}
		}

		internal static void Step(Coroutine c) {
			if(!c.routine.MoveNext()) {
				routines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.at = Time.time + (wait == null ? 0f : wait.seconds);
			if(!routines.Contains(c)) {
				routines.Add(c);
			}
		}

		// Calls a method without arguments, public or not, as Unity calls Awake, Start, Update and messages.
		internal static bool Call(Component c, string method) {
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if(m != null) {
				m.Invoke(c, null);
			}
			return m != null;
		}

		/// <summary>
		/// A clicked button's message, sent to the scripts of every active object of the scene; false when
		/// none answers.
		/// </summary>
		public static bool SendMessage(string method) {
			bool heard = false;
			foreach(GameObject g in objects.ToArray()) {
				if(g.active) {
					foreach(MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) {
						heard |= Call(b, method);
					}
				}
			}
			return heard;
		}

		internal static void Log(string message) {
			log.Add(message);
			Console.WriteLine(message);
		}
	}
}
