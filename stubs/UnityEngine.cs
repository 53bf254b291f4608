// Stand-in for the Unity 4 engine (UnityEngine), not a rebuild of it: no renderer, no physics, no
// sound. It holds the members the game's scripts call, runs their life cycle by name as Unity does,
// and gives the host (example/) what it needs to build scenes, register prefabs and step frames.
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
		public virtual string name { get; set; }
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>
		/// Takes effect at once, whereas Unity destroys only after the current frame's updates;
		/// here the object already compares equal to null right after the call.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject) Engine.Remove((GameObject)obj);
			else if (obj is Component) { obj.destroyed = true; ((Component)obj).gameObject.components.Remove((Component)obj); }
		}

		/// <summary>Only registered prefabs (Resources.Load) can be instantiated: a fresh copy named NAME(Clone).</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject prefab = original as GameObject;
			if (prefab == null || prefab.build == null) throw new ArgumentException("The Object you want to instantiate is null or not a prefab.");
			Engine.building++;
			GameObject clone = prefab.build();
			Engine.building--;
			clone.name = prefab.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Wake(clone);
			return clone;
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.Behaviours(type).FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Func<GameObject> build;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject(string name) : this(name, null) { }
		internal GameObject(string name, Func<GameObject> build)
		{
			this.name = name;
			this.build = build;
			AddComponent<Transform>();
			if (build == null) Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			// Hiding calls no OnDisable here, unlike Unity; showing wakes the tree through
			// Engine.Wake.
			if (active == value) return;
			active = value;
			if (value) Engine.Wake(this);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Engine.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>As Unity's serializer leaves them, null public arrays and Lists start empty.</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
					f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
			components.Add(c);
			if (Engine.building == 0 && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public void SendMessage(string methodName)
		{
			// A method that no component has is skipped without a word, while Unity by default
			// logs an error when a message finds no receiver.
			foreach (Component c in components.ToArray()) Engine.Call(c, methodName);
		}

		/// <summary>Shown objects only, as in Unity.</summary>
		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity's Find also takes a path with slashes.
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInParent<T>() where T : Component
		{
			List<T> found = new List<T>();
			for (Transform t = transform; t != null; t = t.parent) found.AddRange(t.gameObject.components.OfType<T>());
			return found.ToArray();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: switching it calls no OnEnable or OnDisable, which Unity's enabled
		/// property would.
		/// </summary>
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs to the first yield now, then one step a frame after Update.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			// Whatever a step yields, even a wait of seconds, counts as one frame here, unlike
			// Unity.
			if (routine.MoveNext()) Engine.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
		}
	}

	/// <summary>Position follows the parent's (no rotation of children); angles are kept in 0..360.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 angles;
		public Vector3 localPosition;

		public Transform parent
		{
			get { return parentTransform; }
			set { if (parentTransform != null) parentTransform.children.Remove(this); parentTransform = value; if (value != null) value.children.Add(this); }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public Vector3 localEulerAngles
		{
			get { return angles; }
			set { angles = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
		}
		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
		public Quaternion rotation { get { return Quaternion.Euler(angles.x, angles.y, angles.z); } set { localEulerAngles = value.euler; } }
		public void Rotate(float x, float y, float z) { localEulerAngles = angles + new Vector3(x, y, z); }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezeRotationX = 16, FreezeRotationY = 32 }

	/// <summary>No physics: it keeps the velocity it is given.</summary>
	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
		public Vector3 velocity;
		public float drag;
		public void AddRelativeTorque(float x, float y, float z) { }
	}

	public class Collider : Component { }
	public class HingeJoint : Component { public Rigidbody connectedBody; }
	public class Light : Behaviour { public float intensity = 1; }
	public class Camera : Behaviour { public float farClipPlane = 1000; public float[] layerCullDistances = new float[32]; }
	public class Material : Object { }
	public class TextAsset : Object { public string text; }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Stays playing until Stop, whereas in Unity a clip that does not loop ends on its own.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener { public static float volume = 1; }

	public static class RenderSettings
	{
		public static Color ambientLight, fogColor;
		public static float fogDensity;
		public static bool fog;
		public static Material skybox;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public static class Time
	{
		public static float time, deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Application
	{
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { Console.WriteLine("Quit"); }
		public static void LoadLevel(string name)
		{
			Console.WriteLine("LoadLevel " + name);
			foreach (GameObject g in Engine.objects.ToArray()) g.destroyed = true;
			Engine.objects.Clear();
			Engine.coroutines.Clear();
			Engine.building++;
			// The new scene is built at once, inside the calling frame, whereas Unity loads it in
			// the next frame; a name that is not registered throws KeyNotFoundException.
			Engine.scenes[name]();
			Engine.building--;
			foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null).ToArray()) Engine.Wake(g);
		}
	}

	/// <summary>A plain key=value text file: the one PLAYERPREFS names, else PlayerPrefs.txt here.</summary>
	public static class PlayerPrefs
	{
		static string loadedPath;
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values()
		{
			string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
			if (path != loadedPath)
			{
				loadedPath = path;
				values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			return Values().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			// Writes the whole file on every set; Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			Values()[key] = value.ToString();
			File.WriteAllLines(loadedPath, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources
	{
		/// <summary>What the host registered; else a text file under ./Resources as a TextAsset; else null.</summary>
		public static Object Load(string path)
		{
			Object asset;
			if (Engine.assets.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine("Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
		}
	}

	/// <summary>The host's side of the engine: scenes, prefabs, frames and keys.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static int building;

		public static void Scene(string name, Action build) { scenes[name] = build; }
		public static void Asset(string path, Object asset) { assets[path] = asset; }
		public static void Prefab(string path, Func<GameObject> build) { assets[path] = new GameObject(Path.GetFileName(path), build); }
		public static void Press(KeyCode key) { Input.down.Add(key); }
		public static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

		/// <summary>One frame: Start for new behaviours, Update, coroutines, LateUpdate, all on shown objects only.</summary>
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			// No FixedUpdate, OnGUI or collision message is ever sent, though Unity would call
			// them.
			foreach (Behaviour b in Behaviours(typeof(MonoBehaviour)).Cast<Behaviour>().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
			foreach (Component b in Behaviours(typeof(MonoBehaviour))) if (Live(b)) Call(b, "Update");
			foreach (var c in coroutines.ToArray())
				if (Live(c.Key) && !c.Value.MoveNext()) coroutines.Remove(c);
			foreach (Component b in Behaviours(typeof(MonoBehaviour))) if (Live(b)) Call(b, "LateUpdate");
			Input.down.Clear();
		}

		internal static IEnumerable<Component> Behaviours(Type type)
		{
			return objects.ToArray().SelectMany(g => g.components.ToArray()).Where(c => type.IsInstanceOfType(c) && Live(c));
		}

		static bool Live(Component c)
		{
			return !c.destroyed && !c.gameObject.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled);
		}

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			return new[] { root }.Concat(root.transform.children.ToArray().SelectMany(t => Tree(t.gameObject)));
		}

		internal static void Remove(GameObject g)
		{
			foreach (GameObject child in Tree(g).ToArray()) { child.destroyed = true; objects.Remove(child); }
			g.transform.parent = null;
		}

		/// <summary>Awake once, then OnEnable, for each behaviour of a tree that is now shown.</summary>
		internal static void Wake(GameObject root)
		{
			if (building > 0) return;
			foreach (GameObject g in Tree(root).Where(g => g.activeInHierarchy).ToArray())
				foreach (Component c in g.components.ToArray()) Wake(c);
		}

		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.destroyed) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled) Call(b, "OnEnable");
		}

		public static void Call(Component c, string method)
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) Invoke(m, c);
		}

		/// <summary>As Unity does, an exception in a script is printed and the frame goes on.</summary>
		public static object Invoke(MethodInfo m, object target, params object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + m.DeclaringType.Name + "." + m.Name); return null; }
		}
	}
}
