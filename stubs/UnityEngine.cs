// Stand-in for the Unity engine, which is not on these machines and is not rebuilt: only the
// members that src/ calls, plus PlayerLoop, the host's side that a Unity player runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o){ return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b){ return a ? ReferenceEquals(a, b) : !b; }
		public static bool operator !=(Object a, Object b){ return !(a == b); }
		public override bool Equals(object o){ return o is Object b && this == b; }
		public override int GetHashCode(){ return base.GetHashCode(); }

		// Copies a GameObject with its components, at the root of the scene, named as Unity names copies.
		public static T Instantiate<T>(T original) where T : Object {
			// Only a GameObject original is handled here, and its child objects are not copied;
			// Unity also takes a component as original and copies the whole hierarchy.
			var g = original as GameObject;
			var copy = new GameObject(g.name + "(Clone)") { tag = g.tag };
			copy.SetActive(g.activeSelf);
			copy.transform.position = g.transform.position;
			copy.transform.rotation = g.transform.rotation;
			copy.transform.localScale = g.transform.localScale;
			foreach (var c in g.components.Where(c => !(c is Transform))) {
				var cc = (Component)c.MemberwiseClone();
				cc.gameObject = copy;
				if (cc is MonoBehaviour m) m.awoken = m.started = false;
				copy.components.Add(cc);
			}
			return copy as T;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var copy = Instantiate(original);
			(copy as GameObject).transform.position = position;
			(copy as GameObject).transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object o){
			// Destruction takes effect at once here; Unity delays it until after the current
			// Update loop.
			o.destroyed = true;
			if (o is GameObject g) {
				PlayerLoop.objects.Remove(g);
				foreach (var c in g.components) c.destroyed = true;
				foreach (var t in g.transform.children.ToList()) Destroy(t.gameObject);
			}
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public Transform transform;
		public string tag = "Untagged";

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.objects.Add(this);
		}

		/// <summary>
		/// Calls no OnEnable or OnDisable here, unlike Unity, which does when the active state
		/// changes.
		/// </summary>
		public void SetActive(bool value){ activeSelf = value; }
		public bool activeInHierarchy { get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public T GetComponent<T>(){ return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new(){
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>
		/// Compares the whole name only; Unity's Find also takes a path such as "Parent/Child".
		/// </summary>
		public static GameObject Find(string name){ return PlayerLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag){ return PlayerLoop.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

		// What a UI button's On Click does: calls the named method on each script of this object,
		// with the value where the method takes one.
		public void SendMessage(string methodName, object value){
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) {
				var m = PlayerLoop.Method(b, methodName);
				// With no script having the method, nothing happens here; Unity's SendMessage with
				// its default options logs an error.
				if (m != null) m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>(){ return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = new Quaternion(N.Quaternion.Identity);

		public Vector3 position {
			// Only adds the parent's position; Unity also applies the parent's rotation and scale.
			get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
			set { localPosition = parentTransform ? value - parentTransform.position : value; }
		}

		// A new parent keeps the world position, as in Unity.
		public Transform parent {
			get { return parentTransform; }
			set {
				var p = position;
				if (parentTransform) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value) value.children.Add(this);
				position = p;
			}
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public void LookAt(Transform target){ rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }
		public void Rotate(Vector3 eulers){ rotation = rotation * Quaternion.Euler(eulers); }
		/// <summary>
		/// Matches a direct child's name only; Unity's Transform.Find also takes a path.
		/// </summary>
		public Transform Find(string name){ return children.FirstOrDefault(c => c.name == name); }
		public Transform FindChild(string name){ return Find(name); }
	}

	public class RectTransform : Component {
		public Vector2 anchoredPosition;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y){ this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public static float Distance(Vector3 a, Vector3 b){ return (float)Math.Sqrt((a - b).sqrMagnitude); }
		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static implicit operator N.Vector3(Vector3 v){ return new N.Vector3(v.x, v.y, v.z); }
		public static implicit operator Vector3(N.Vector3 v){ return new Vector3(v.X, v.Y, v.Z); }
		public override string ToString(){ return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	// Unity's rotations: Euler angles in degrees, applied about z, then x, then y.
	public struct Quaternion {
		const float Deg = (float)(Math.PI / 180);
		N.Quaternion q;
		internal Quaternion(N.Quaternion q){ this.q = q; }

		public static Quaternion Euler(float x, float y, float z){ return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg)); }
		public static Quaternion Euler(Vector3 e){ return Euler(e.x, e.y, e.z); }

		public Vector3 eulerAngles {
			get {
				float x = (float)Math.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1f, 1f));
				float y = (float)Math.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y));
				float z = (float)Math.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z));
				return new Vector3((x / Deg + 360) % 360, (y / Deg + 360) % 360, (z / Deg + 360) % 360);
			}
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 up){
			var f = N.Vector3.Normalize(forward);
			var r = N.Vector3.Normalize(N.Vector3.Cross(up, f));
			var u = N.Vector3.Cross(f, r);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b){ return new Quaternion(a.q * b.q); }
		public static Vector3 operator *(Quaternion a, Vector3 v){ return N.Vector3.Transform(v, a.q); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f){ this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public override string ToString(){ return "RGBA(" + r.ToString("F2") + ", " + g.ToString("F2") + ", " + b.ToString("F2") + ", " + a.ToString("F2") + ")"; }
	}

	public static class Mathf {
		public static float Abs(float f){ return Math.Abs(f); }
		public static int Clamp(int value, int min, int max){ return Math.Clamp(value, min, max); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static void InitState(int seed){ random = new System.Random(seed); }
		public static int Range(int min, int max){ return random.Next(min, max); }
		/// <summary>
		/// Never returns max here, while Unity's float Range can.
		/// </summary>
		public static float Range(float min, float max){ return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
		public static int frameCount;
	}

	public static class Debug {
		public static void Log(object message){ Console.WriteLine(message); }
		public static void LogWarning(object message){ Console.WriteLine("Warning: " + message); }
		public static void LogError(object message){ Console.WriteLine("Error: " + message); }
	}

	// Keeps its ints in a file in the working folder, so progress outlasts a run.
	public static class PlayerPrefs {
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, int>();
					if (File.Exists(FileName))
						foreach (var line in File.ReadAllLines(FileName)) {
							var kv = line.Split('=');
							prefs[kv[0]] = int.Parse(kv[1]);
						}
				}
				return prefs;
			}
		}

		static void Save(){ File.WriteAllLines(FileName, Prefs.Select(kv => kv.Key + "=" + kv.Value)); }

		public static bool HasKey(string key){ return Prefs.ContainsKey(key); }
		public static int GetInt(string key){ return Prefs.TryGetValue(key, out var v) ? v : 0; }
		/// <summary>
		/// Writes the file on every change; Unity writes to disk on quit or on PlayerPrefs.Save.
		/// </summary>
		public static void SetInt(string key, int value){ Prefs[key] = value; Save(); }
		public static void DeleteAll(){ Prefs.Clear(); Save(); }
	}

	public static class Application {
		public static void LoadLevel(string name){ PlayerLoop.pending = name; }
		public static void OpenURL(string url){ Console.WriteLine("Open URL " + url); }
	}

	public static class RenderSettings {
		public static Color ambientLight;
	}

	public class Light : Behaviour {
		public Color color;
		public float intensity;
	}

	public class Renderer : Behaviour { }

	public class Rigidbody : Component {
		public bool useGravity;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
	}

	public class AudioSource : Behaviour {
		/// <summary>
		/// Prints the object's name instead of playing a sound.
		/// </summary>
		public void Play(){ Console.WriteLine("Sound: " + name); }
	}

	public class Animation : Behaviour { }

	public class Animator : Behaviour {
		/// <summary>
		/// Does nothing here, unlike Unity, which switches the animator to that state.
		/// </summary>
		public void Play(string stateName){ }
	}

	public class Sprite : Object { }

	public class ExecuteInEditModeAttribute : Attribute { }

	// The host's side that a Unity player runs: the scene's objects, the scene loader that the
	// host registers, and the frame loop.
	public static class PlayerLoop {
		public static Action<string> SceneLoader;
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static string pending;

		// Runs one frame of the given seconds, first swapping in a scene that Application.LoadLevel asked for.
		public static void Frame(float seconds){
			if (pending != null) {
				foreach (var g in objects.ToList()) Object.Destroy(g);
				var scene = pending;
				pending = null;
				SceneLoader(scene);
			}
			Time.deltaTime = seconds * Time.timeScale;
			Time.frameCount++;
			foreach (var b in Behaviours().Where(b => !b.awoken)) {
				b.awoken = true;
				Call(b, "Awake");
				if (b.enabled) Call(b, "OnEnable");
			}
			foreach (var b in Behaviours().Where(b => b && b.enabled && !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in Behaviours())
				if (b && b.enabled && b.started) Call(b, "Update");
		}

		static List<MonoBehaviour> Behaviours(){
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static MethodInfo Method(MonoBehaviour b, string name){
			return b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		static void Call(MonoBehaviour b, string name){
			var m = Method(b, name);
			if (m != null) ((Action)m.CreateDelegate(typeof(Action), b))();
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Color color = new Color(1, 1, 1);
		public Sprite sprite;
	}

	public class Text : Behaviour {
		public string text;
	}
}
