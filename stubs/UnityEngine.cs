// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the example call,
// with Unity's lifecycle. SceneLoop is not Unity API: it plays the engine's player loop (scenes,
// frames, physics steps and trigger contacts) for the example and the tests. No renderer: the
// hierarchy carries position and rotation only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object o) { SceneLoop.doomed.Add(o); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			SceneLoop.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Refresh();
		}

		internal void Refresh()
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Changed();
			foreach (Transform child in transform.ToList()) child.gameObject.Refresh();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			(c as MonoBehaviour)?.Changed();
			return c;
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		// Itself and its active descendants, in order.
		public T[] GetComponentsInChildren<T>() where T : class
		{
			if (!activeInHierarchy) return new T[0];
			return components.OfType<T>().Concat(transform.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		/// <summary>
		/// A method that no behaviour has is skipped silently here, while Unity's SendMessage by
		/// default reports an error when nothing receives it.
		/// </summary>
		public void SendMessage(string method, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) SceneLoop.Call(b, method, value);
		}

		/// <summary>
		/// Matches the name only; Unity's Find also takes a slash-separated path.
		/// </summary>
		public static GameObject Find(string name) { return SceneLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
		/// <summary>
		/// Any tag works here, and an unknown one just finds nothing; Unity throws for a tag not
		/// defined in the project.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return SceneLoop.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; Changed(); } }
		internal virtual void Changed() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;
		internal bool isLive { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		// Awake when first active in the hierarchy, then OnEnable and OnDisable as it goes on and off.
		internal override void Changed()
		{
			if (SceneLoop.building) return;
			bool active = gameObject.activeInHierarchy;
			if (active && !awoken) { awoken = true; SceneLoop.Call(this, "Awake"); }
			if (isLive != live) { live = !live; SceneLoop.Call(this, live ? "OnEnable" : "OnDisable"); }
			if (!active) SceneLoop.coroutines.RemoveAll(c => c.owner == this);
		}

		public void Invoke(string method, float time) { SceneLoop.invokes.Add(new SceneLoop.Timer { owner = this, method = method, due = Time.time + time }); }
		public void StartCoroutine(IEnumerator routine) { SceneLoop.Resume(new SceneLoop.Timer { owner = this, routine = routine }); }
		public static void print(object message) { Debug.Log(message); }
	}

	// Scale is kept but, with nothing rendered, not passed on to children.
	public class Transform : Component, IEnumerable<Transform>
	{
		Transform up;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting it keeps the world pose.
		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + up.rotation * localPosition; }
			set { localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position); }
		}

		public Quaternion rotation
		{
			get { return up == null ? localRotation : up.rotation * localRotation; }
			set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

		public IEnumerator<Transform> GetEnumerator() { return children.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }

		internal static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}
	}

	public struct Quaternion
	{
		const float Deg = 180 / MathF.PI;
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) { return Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z); }
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		static Quaternion Turn(float ax, float ay, float az, float degrees)
		{
			float s = MathF.Sin(degrees / Deg / 2);
			return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(degrees / Deg / 2));
		}

		public Vector3 eulerAngles
		{
			get
			{
				float pitch = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
				float yaw = MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				float roll = MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3((pitch * Deg + 360) % 360, (yaw * Deg + 360) % 360, (roll * Deg + 360) % 360);
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.Rotate(q, v); }
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -t : t;
			Quaternion q = new Quaternion(a.x * (1 - t) + b.x * s, a.y * (1 - t) + b.y * s, a.z * (1 - t) + b.z * s, a.w * (1 - t) + b.w * s);
			float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion LookRotation(Vector3 f)
		{
			return Euler(-MathF.Atan2(f.y, MathF.Sqrt(f.x * f.x + f.z * f.z)) * Deg, MathF.Atan2(f.x, f.z) * Deg, 0);
		}
	}

	public struct Color { public float r, g, b, a; }

	public static class Mathf
	{
		public static float Clamp01(float t) { return Math.Clamp(t, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float LerpAngle(float a, float b, float t) { return a + (((b - a) % 360 + 540) % 360 - 180) * Clamp01(t); }
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public enum KeyCode { None, P }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return SceneLoop.key == key; }
		// Any axis reads the frame's horizontal swipe.
		public static float GetAxis(string axis) { return SceneLoop.swipe; }
	}

	public static class Random
	{
		static readonly System.Random dice = new System.Random();
		public static int Range(int min, int max) { return dice.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> saved = new Dictionary<string, object>();
		public static bool HasKey(string key) { return saved.ContainsKey(key); }
		public static int GetInt(string key, int value = 0) { return saved.TryGetValue(key, out object v) && v is int i ? i : value; }
		public static string GetString(string key, string value = "") { return saved.TryGetValue(key, out object v) && v is string s ? s : value; }
		public static void SetInt(string key, int value) { saved[key] = value; }
		public static void SetString(string key, string value) { saved[key] = value; }
		public static void DeleteAll() { saved.Clear(); }
	}

	public class AsyncOperation { public float progress; }

	public static class Application
	{
		/// <summary>
		/// The index follows the order in which scenes were registered, not Unity's build settings,
		/// and is -1 before any scene is loaded.
		/// </summary>
		public static int loadedLevel { get { return SceneLoop.names.IndexOf(SceneLoop.current); } }
		public static void LoadLevel(int index) { SceneLoop.pending = SceneLoop.names[index]; }
		/// <summary>
		/// Progress stays 0 until the load at the end of the frame sets it to 1; Unity's rises step
		/// by step while the scene loads in the background.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) { SceneLoop.pending = name; return SceneLoop.loading = new AsyncOperation(); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Nothing is played: isPlaying stays true until Stop, whereas Unity's turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Only logs the request; Unity creates a temporary source at that position and plays the
		/// clip.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("sound " + (clip ? clip.name : "(none)") + " at " + position); }
	}

	public static class Resources
	{
		// An AudioClip when Resources/NAME.* lies beside the program.
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			return Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0 ? new AudioClip { name = path } : null;
		}
	}

	// Nothing is drawn, so there is no animation to play.
	public class Animator : Behaviour { public void SetInteger(string name, int value) { } }
	/// <summary>
	/// No physics is simulated: a body never moves on its own, and collisions arrive only when the
	/// host sends them.
	/// </summary>
	public class Rigidbody : Component { public bool isKinematic; }
	public class Collider : Behaviour { }
	public class BoxCollider : Collider { }
	public class MeshRenderer : Behaviour { }
	public class Collision { public GameObject gameObject; }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Not Unity API: the player loop. Holds the scenes by name, loads one at the end of the frame
	/// that asked for it, runs frames of Step seconds and keeps the trigger contacts the host reports.
	/// </summary>
	public static class SceneLoop
	{
		public const float Step = 0.02f;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static KeyCode key;
		public static float swipe;
		internal static bool building;
		internal static string current, pending;
		internal static AsyncOperation loading;
		internal static readonly List<string> names = new List<string>();
		static readonly List<Action> builders = new List<Action>();
		internal static readonly List<Timer> invokes = new List<Timer>(), coroutines = new List<Timer>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly List<Contact> contacts = new List<Contact>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Timer { public MonoBehaviour owner; public string method; public IEnumerator routine; public float due; }
		class Contact { public GameObject trigger; public Collider other; public bool entered, leaving; }

		public static void Register(string name, Action build) { names.Add(name); builders.Add(build); }

		// The old scene's objects are destroyed; the new one is built inactive, then activated.
		public static void Load(string name)
		{
			// Old objects are only marked destroyed; unlike Unity, no OnDisable or OnDestroy is
			// called on them.
			foreach (GameObject o in objects)
			{
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			contacts.Clear();
			invokes.Clear();
			coroutines.Clear();
			doomed.Clear();
			pending = null;
			if (loading != null) loading.progress = 1;
			current = name;
			building = true;
			builders[names.IndexOf(name)]();
			building = false;
			foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) o.Refresh();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < MathF.Round(seconds / Step); i++) Frame();
		}

		public static void Frame()
		{
			Each("Start");
			// Runs exactly one FixedUpdate per frame, each frame being a fixed Step long; Unity
			// runs zero or more fixed steps per frame depending on elapsed time.
			if (Time.timeScale > 0)
			{
				Time.deltaTime = Step;
				Each("FixedUpdate");
				Touching();
			}
			Time.deltaTime = Step * Time.timeScale;
			Each("Update");
			Time.time += Time.deltaTime;
			foreach (Timer t in invokes.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList())
			{
				invokes.Remove(t);
				if (t.owner) Call(t.owner, t.method);
			}
			foreach (Timer t in coroutines.Where(t => t.due <= Time.time).ToList())
			{
				coroutines.Remove(t);
				Resume(t);
			}
			doomed.ForEach(Kill);
			doomed.Clear();
			key = KeyCode.None;
			swipe = 0;
			if (pending != null) Load(pending);
		}

		// Start once before the first update, then the updates, on active and enabled behaviours.
		static void Each(string method)
		{
			List<MonoBehaviour> all = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in all)
			{
				if (!b.isLive || b.started != (method != "Start")) continue;
				b.started = true;
				Call(b, method);
			}
		}

		/// <summary>
		/// As with the scene unload, no OnDisable or OnDestroy is called, unlike Unity's Destroy.
		/// </summary>
		static void Kill(Object o)
		{
			o.destroyed = true;
			if (o is Component c) c.gameObject.components.Remove(c);
			if (!(o is GameObject g)) return;
			foreach (Transform child in g.transform.ToList()) Kill(child.gameObject);
			g.transform.parent = null;
			objects.Remove(g);
		}

		internal static void Resume(Timer t)
		{
			if (!t.owner || !t.owner.gameObject.activeInHierarchy || !t.routine.MoveNext()) return;
			t.due = Time.time + (t.routine.Current is WaitForSeconds w ? w.seconds : 0);
			coroutines.Add(t);
		}

		internal static void Call(MonoBehaviour b, string method, object value = null)
		{
			if (!methods.TryGetValue((b.GetType(), method), out MethodInfo m))
				methods[(b.GetType(), method)] = m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		public static void Touch(GameObject trigger, Collider other) { contacts.Add(new Contact { trigger = trigger, other = other }); }

		public static void Leave(GameObject trigger, Collider other)
		{
			foreach (Contact c in contacts.Where(c => c.trigger == trigger && c.other == other)) c.leaving = true;
		}

		// Enter once, Stay every step, Exit at the end; a contact whose collider is off or gone just ends.
		static void Touching()
		{
			foreach (Contact c in contacts.ToList())
			{
				Collider own = c.trigger.GetComponent<Collider>();
				bool alive = own && own.enabled && c.other.enabled && c.trigger.activeInHierarchy && c.other.gameObject.activeInHierarchy;
				if (!alive || c.leaving)
				{
					contacts.Remove(c);
					if (alive) c.trigger.SendMessage("OnTriggerExit", c.other);
					continue;
				}
				// Messages go only to the trigger's object. Unity also sends them to the other
				// collider's object, and it finds contacts from geometry rather than from the
				// host's reports.
				if (!c.entered) c.trigger.SendMessage("OnTriggerEnter", c.other);
				c.entered = true;
				c.trigger.SendMessage("OnTriggerStay", c.other);
			}
		}
	}
}
