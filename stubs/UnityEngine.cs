// Stand-in for the Unity engine (the host, not rebuilt): only the members that the game's scripts
// call, and Engine, the host's part: one frame loop and a queued tap. No rendering, physics or audio
// output; positions are world positions, and a clip plays until it is stopped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		/// <summary>The root objects of the scene; a root held outside it is a prefab.</summary>
		public static List<GameObject> scene = new List<GameObject> ();
		internal static List<Object> destroyed = new List<Object> ();
		internal static float time;
		internal static bool tap;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		public static void Tap () {
			tap = true;
		}

		/// <summary>
		/// Start for new behaviours, contacts, Update, coroutines, LateUpdate, OnGUI, then the
		/// Destroys of this frame.
		/// </summary>
		public static void Step (float deltaTime) {
			Time.deltaTime = deltaTime;
			time += deltaTime;
			foreach (MonoBehaviour b in Behaviours ()) {
				if (!b.started) {
					b.started = true;
					Send (b, "Start");
				}
			}
			Contacts ();
			Each ("Update");
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b.started) {
					b.Tick ();
				}
			}
			Each ("LateUpdate");
			Each ("OnGUI");
			tap = false;
			foreach (Object o in destroyed) {
				if (o is Component c) {
					c.gameObject.components.Remove (c);
				} else if (o is GameObject g) {
					scene.Remove (g);
					g.transform.parent?.children.Remove (g.transform);
				}
				o.destroyed = true;
			}
			destroyed.Clear ();
		}

		internal static List<GameObject> Live () {
			List<GameObject> list = new List<GameObject> ();
			foreach (GameObject g in scene.ToArray ()) {
				Walk (g, list);
			}
			return list;
		}

		static void Walk (GameObject g, List<GameObject> list) {
			if (g.activeSelf) {
				list.Add (g);
				foreach (Transform t in g.transform.children) {
					Walk (t.gameObject, list);
				}
			}
		}

		static List<MonoBehaviour> Behaviours () {
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject g in Live ()) {
				foreach (Component c in g.components) {
					if (c is MonoBehaviour b && b.enabled) {
						list.Add (b);
					}
				}
			}
			return list;
		}

		static void Each (string message) {
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b.started) {
					Send (b, message);
				}
			}
		}

		internal static void Send (Component c, string message, params object[] args) {
			MethodInfo m = c.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>
		/// Any two enabled overlapping colliders raise the events, even with no Rigidbody on
		/// either; Unity sends these messages only when one of the pair has one.
		/// </summary>
		static void Contacts () {
			List<Collider> colliders = new List<Collider> ();
			foreach (GameObject g in Live ()) {
				foreach (Component c in g.components) {
					if (c is Collider k && k.enabled) {
						colliders.Add (k);
					}
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders [i], b = colliders [j];
					if (Overlap (a.bounds, b.bounds)) {
						now.Add ((a, b));
						if (!touching.Contains ((a, b))) {
							Touch (a, b);
							Touch (b, a);
						}
					}
				}
			}
			touching = now;
		}

		static bool Overlap (Bounds a, Bounds b) {
			return Math.Abs (a.center.x - b.center.x) <= a.extents.x + b.extents.x
				&& Math.Abs (a.center.y - b.center.y) <= a.extents.y + b.extents.y
				&& Math.Abs (a.center.z - b.center.z) <= a.extents.z + b.extents.z;
		}

		static void Touch (Collider self, Collider other) {
			foreach (Component c in self.gameObject.components.ToArray ()) {
				if (c is MonoBehaviour) {
					if (self.isTrigger || other.isTrigger) {
						Send (c, "OnTriggerEnter", other);
					} else {
						Send (c, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
					}
				}
			}
		}
	}

	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool (Object o) {
			return o != null && !o.destroyed;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy (Object obj) {
			Engine.destroyed.Add (obj);
		}

		public static T FindObjectOfType<T> () where T : Object {
			foreach (GameObject g in Engine.Live ()) {
				T t = g.GetComponent<T> ();
				if (t != null) {
					return t;
				}
			}
			return null;
		}

		/// <summary>
		/// Copies the object with its children and components into the scene; references inside
		/// the copy point at the copied parts.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			// The cast admits only a GameObject, whereas Unity's Instantiate also copies from a
			// component and returns the copied component.
			GameObject copy = Copy ((GameObject)original, map);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object o in map.Values) {
				for (Type t = o.GetType (); t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue (o);
						if (v is Object r && map.ContainsKey (r)) {
							f.SetValue (o, map [r]);
						} else if (v is IList l && v.GetType ().IsGenericType) {
							IList list = (IList)Activator.CreateInstance (v.GetType ());
							foreach (object e in l) {
								list.Add (e is Object eo && map.ContainsKey (eo) ? map [eo] : e);
							}
							f.SetValue (o, list);
						}
					}
				}
			}
			foreach (Object o in map.Values) {
				if (o is MonoBehaviour b && Engine.Live ().Contains (b.gameObject)) {
					Engine.Send (b, "Awake");
				}
			}
			return copy;
		}

		static GameObject Copy (GameObject g, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject (g.name);
			copy.tag = g.tag;
			copy.SetActive (g.activeSelf);
			copy.transform.localScale = g.transform.localScale;
			map [g] = copy;
			map [g.transform] = copy.transform;
			foreach (Component c in g.components) {
				if (!(c is Transform)) {
					Component n = (Component)c.MemberwiseClone ();
					if (n is MonoBehaviour b) {
						b.routines = new Dictionary<IEnumerator, float> ();
					}
					copy.components.Add (n);
					map [c] = n;
				}
			}
			foreach (Transform t in g.transform.children) {
				Copy (t.gameObject, map).transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		/// <summary>Joins the scene as a root.</summary>
		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public bool activeSelf { get; private set; } = true;

		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is sent, as Unity would send.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (c is T t) {
					return t;
				}
			}
			return default (T);
		}

		public Component GetComponent (string type) {
			return components.Find (c => c.GetType ().Name == type);
		}

		/// <summary>Awake runs at once on an active object of the scene.</summary>
		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour && Engine.Live ().Contains (this)) {
				Engine.Send (c, "Awake");
			}
			return c;
		}

		public static GameObject Find (string name) {
			return Engine.Live ().Find (g => g.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			// A tag that no active object carries gives null; Unity throws instead when the tag
			// isn't defined in the project.
			return Engine.Live ().Find (g => g.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float> ();

		/// <summary>Runs the routine to its first yield now, then resumes it each frame it is due.</summary>
		public void StartCoroutine (IEnumerator routine) {
			routines [routine] = 0f;
			Resume (routine);
		}

		public void StopAllCoroutines () {
			routines.Clear ();
		}

		void Resume (IEnumerator routine) {
			if (!routine.MoveNext ()) {
				routines.Remove (routine);
			} else if (routines.ContainsKey (routine)) {
				// A routine started in Update that yields null is due at once, so the Tick later
				// in the same frame resumes it; Unity resumes it next frame.
				routines [routine] = Engine.time + (routine.Current is WaitForSeconds w ? w.seconds : 0f);
			}
		}

		/// <summary>
		/// Engine calls this only for enabled behaviours on active objects, so disabling the script
		/// or deactivating its object pauses its routines. Unity keeps them running in the first
		/// case and stops them in the second.
		/// </summary>
		internal void Tick () {
			foreach (IEnumerator routine in new List<IEnumerator> (routines.Keys)) {
				if (routines.TryGetValue (routine, out float at) && Engine.time >= at) {
					Resume (routine);
				}
			}
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		/// <summary>A child leaves the roots of the scene; it joins the hierarchy of its parent.</summary>
		public Transform parent {
			get { return parentTransform; }
			// The child keeps its own world position and doesn't follow later moves of the parent,
			// unlike Unity; a null value isn't handled, where Unity makes the object a root again.
			set {
				parentTransform?.children.Remove (this);
				Engine.scene.Remove (gameObject);
				parentTransform = value;
				value.children.Add (this);
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt (Transform target) {
			Vector3 d = target.position - position;
			double pitch = -Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z));
			rotation = Quaternion.Euler ((float)(pitch * 180 / Math.PI), (float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0f);
		}

		/// <summary>Moves in the object's own space.</summary>
		public void Translate (Vector3 translation) {
			position = position + rotation * translation;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }

		public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator - (Vector3 a) {
			return new Vector3 (-a.x, -a.y, -a.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

		/// <summary>Degrees; turns about z, then x, then y.</summary>
		public static Quaternion Euler (float x, float y, float z) {
			return Axis (0f, 1f, 0f, y) * Axis (1f, 0f, 0f, x) * Axis (0f, 0f, 1f, z);
		}

		static Quaternion Axis (float ax, float ay, float az, float degrees) {
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin (half);
			return new Quaternion (ax * s, ay * s, az * s, (float)Math.Cos (half));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			float tx = 2f * (q.y * v.z - q.z * v.y), ty = 2f * (q.z * v.x - q.x * v.z), tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3 (v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}

	public struct Bounds {
		public Vector3 center, extents;
	}

	/// <summary>A box of the given size around the object's position, scaled with it.</summary>
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size;

		public Bounds bounds {
			get {
				Vector3 s = transform.localScale;
				// An axis-aligned box that ignores rotation and the parents' scale; Unity's bounds
				// enclose the rotated collider at world scale.
				return new Bounds { center = transform.position, extents = new Vector3 (size.x * s.x, size.y * s.y, size.z * s.z) * 0.5f };
			}
		}
	}

	/// <summary>
	/// Gets the same box from size; Unity's capsule has no size and is shaped by radius and height.
	/// </summary>
	public class CapsuleCollider : Collider {
	}

	public class Rigidbody : Component {
		/// <summary>No physics runs here.</summary>
		public void AddForce (Vector3 force) {
		}
	}

	public class Collision {
		public GameObject gameObject;
	}

	public static class Random {
		static System.Random random = new System.Random ();

		/// <summary>
		/// Max itself never comes out here; Unity's float Range can return it.
		/// </summary>
		public static float Range (float min, float max) {
			return min + (float)random.NextDouble () * (max - min);
		}

		/// <summary>The upper bound is excluded.</summary>
		public static int Range (int min, int max) {
			return random.Next (min, max);
		}

		public static float RandomRange (float min, float max) {
			return Range (min, max);
		}
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Screen {
		public static int width = 1080, height = 1920;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Kept in memory only, so values last across the tests of one run and are lost at exit;
		/// Unity saves them between sessions.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) {
			return ints.TryGetValue (key, out int value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			ints [key] = value;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Resources {
		/// <summary>One asset per file of the Resources folder beside the program, named by file name.</summary>
		public static T[] LoadAll<T> (string path) where T : Object, new () {
			string dir = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			List<T> list = new List<T> ();
			foreach (string file in Directory.Exists (dir) ? Directory.GetFiles (dir) : new string[0]) {
				list.Add (new T { name = Path.GetFileNameWithoutExtension (file) });
			}
			return list.ToArray ();
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		/// <summary>What the speakers played, in order, for the host to read.</summary>
		public static List<AudioClip> played = new List<AudioClip> ();
		public AudioClip clip;
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
			played.Add (clip);
		}

		public void Stop () {
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip clip) {
			played.Add (clip);
		}
	}

	public class Animator : Behaviour {
		/// <summary>
		/// Empty, as is Animation.Play below: nothing animates here, unlike Unity.
		/// </summary>
		public void Play (string stateName) {
		}
	}

	public class Animation : Behaviour {
		public void Play (string animation) {
		}
	}

	public class GUIStyle {
		public static GUIStyle none = new GUIStyle ();
	}

	/// <summary>Nothing is drawn, so a tap reaches any button.</summary>
	public struct Rect {
		public Rect (float x, float y, float width, float height) {
		}
	}

	public static class GUI {
		/// <summary>True once for a tap that the host queued this frame.</summary>
		public static bool Button (Rect position, string text, GUIStyle style) {
			bool tapped = Engine.tap;
			Engine.tap = false;
			return tapped;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
		public int fontSize;
	}
}
