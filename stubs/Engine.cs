// Stand-in for Unity's engine, which cannot run here: the objects, components and frame loop that
// the game's scripts use, and Engine, for the host (the example, the tests) to run frames and give
// input. It lets the scripts run; it is not an engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal Object Copy() { return (Object)MemberwiseClone(); }
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = original is Component c ? c.gameObject : (GameObject)original;
			GameObject copy = go.Clone(null);
			copy.name = go.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			return original is Component ? copy.GetComponent(original.GetType()) : copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { Engine.destroys.Add((obj, Engine.now + t)); }
		public static void DestroyImmediate(Object obj) { Engine.Remove(obj); }
	}

	public sealed class GameObject : Object
	{
		public bool active = true;
		public string tag = "Untagged";
		public HideFlags hideFlags;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool template;

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			foreach (Type t in types) AddComponent(t);
			Engine.objects.Add(this);
		}

		/// <summary>Runs and shows: not destroyed, not a prefab, active with all its parents.</summary>
		public bool activeInHierarchy
		{
			get { return !destroyed && active && (transform.parent == null ? !template : transform.parent.gameObject.activeInHierarchy); }
		}
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type t) { return components.Find(c => t.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		internal GameObject Clone(Transform parent)
		{
			GameObject g = new GameObject(name) { tag = tag, active = active };
			g.transform.parent = parent;
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Where(c => !(c is Transform)))
			{
				// A shallow copy of every field, including the awoken, started and enabled flags.
				// A clone of an object that has already run never gets Awake or Start, and its
				// references into its own hierarchy still point at the original; Unity gives
				// clones fresh calls and remaps those references.
				Component k = (Component)c.Copy();
				k.gameObject = g;
				g.components.Add(k);
			}
			foreach (Transform t in transform.children) t.gameObject.Clone(g.transform);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Animation animation { get { return gameObject.GetComponent<Animation>(); } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public void SendMessage(string methodName) { Engine.Send(gameObject, methodName); }
		public void SendMessage(string methodName, object value) { Engine.Send(gameObject, methodName, value); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			// Only OnDisable is called; setting enabled back to true calls no OnEnable, as Unity
			// would.
			set { if (on && !value && gameObject.activeInHierarchy) Engine.Call(this, "OnDisable"); on = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public static void print(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>Position is the parent's plus the local one: nothing here rotates or scales children.</summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform up;

		public Transform parent
		{
			get { return up; }
			// Keeps localPosition, so the world position moves with the new parent; Unity's parent
			// setter keeps the world position.
			set { up?.children.Remove(this); up = value; up?.children.Add(this); }
		}
		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}
		public Quaternion rotation { get { return localRotation; } }
		public Transform root { get { return up == null ? this : up.root; } }
		public Transform Find(string n) { return children.Find(c => c.gameObject.name == n); }
	}

	/// <summary>The host's side: frames, input, scene loading and what the game asked of the phone.</summary>
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		/// <summary>Builds a scene by name, for Application.LoadLevel at the end of the frame.</summary>
		public static Action<string> loadScene;
		public static KeyCode keyDown;
		public static bool quit;
		public static string openedUrl;
		internal static string levelToLoad;
		internal static double now, fixedNow, real;
		internal static List<(Object what, double when)> destroys = new List<(Object, double)>();
		static List<Routine> routines = new List<Routine>();
		static int frame;

		class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public double until; }

		/// <summary>A fresh start: no objects, time 0.</summary>
		public static void Reset()
		{
			objects.Clear(); destroys.Clear(); routines.Clear(); GUI.labels.Clear();
			now = fixedNow = real = frame = 0;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0; Time.timeScale = 1;
			keyDown = KeyCode.None; quit = false; openedUrl = levelToLoad = null;
			Input.acceleration = new Vector3(0, 0, 0); AudioListener.volume = 1;
		}

		/// <summary>Makes an object and its children a prefab, which does not run.</summary>
		public static void Template(GameObject go) { go.template = true; }

		/// <summary>A frame of these real seconds: Awake, Start, FixedUpdate every 0.02 s of game time,
		/// Update, coroutines, OnGUI, the destroys due, a scene load.</summary>
		public static void Frame(float seconds)
		{
			frame++;
			Time.realtimeSinceStartup = (float)(real += seconds);
			Time.deltaTime = seconds * Time.timeScale;
			Time.time = (float)(now += Time.deltaTime);
			foreach (MonoBehaviour b in Running()) if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			foreach (MonoBehaviour b in Running()) if (b.enabled && !b.started) { b.started = true; Call(b, "Start"); }
			for (; fixedNow + 0.02 <= now + 1e-9; Time.time = (float)now)
			{
				Time.time = (float)(fixedNow += 0.02);
				Each("FixedUpdate");
			}
			Each("Update");
			foreach (Routine r in routines.ToArray())
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.frame < frame && now >= r.until - 1e-9 && !Advance(r)) routines.Remove(r);
			// OnGUI runs once per frame here; Unity can call it several times a frame, once for
			// each GUI event.
			GUI.labels.Clear();
			Each("OnGUI");
			foreach (var d in destroys.ToArray()) if (now >= d.when - 1e-9) { destroys.Remove(d); Remove(d.what); }
			keyDown = KeyCode.None;
			if (levelToLoad == null) return;
			foreach (GameObject g in objects.ToArray()) Remove(g);
			loadScene(levelToLoad);
			levelToLoad = null;
		}

		static List<MonoBehaviour> Running()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour b in Running()) if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, method);
		}

		/// <summary>SendMessage, and input (OnMouseDown, OnMouseUp, OnTriggerEnter): the method of every
		/// script on an active object.</summary>
		public static void Send(GameObject go, string method, params object[] args)
		{
			if (go.activeInHierarchy) foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, method, args);
		}

		/// <summary>Private methods too; one that returns IEnumerator runs as a coroutine.</summary>
		internal static void Call(Component c, string method, params object[] args)
		{
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(x => x.Name == method && x.GetParameters().Length <= args.Length)
				.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			object r = m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args.Take(m.GetParameters().Length).ToArray(), null);
			if (r is IEnumerator e) StartCoroutine((MonoBehaviour)c, e);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (Advance(r)) routines.Add(r);
		}

		/// <summary>To the next yield: null or a number waits a frame, WaitForSeconds game time.</summary>
		static bool Advance(Routine r)
		{
			if (!r.body.MoveNext()) return false;
			r.frame = frame;
			r.until = r.body.Current is WaitForSeconds w ? now + w.seconds : 0;
			return true;
		}

		internal static void Remove(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				foreach (Transform t in g.transform.children.ToArray()) Remove(t.gameObject);
				foreach (Component c in g.components.ToArray()) Remove(c);
				g.transform.parent = null;
				objects.Remove(g);
			}
			else
			{
				Component c = (Component)o;
				if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}
	}
}
