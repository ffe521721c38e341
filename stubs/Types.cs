// Stand-in for Unity's engine: the values, components and static services that the game's scripts
// use, each doing only what the scripts rely on. Sound, rendering and the phone are not here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
	}

	/// <summary>Keeps its Euler angles (0 to 360) as they are: nothing here composes rotations.</summary>
	public struct Quaternion
	{
		Vector3 angles;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
		public Vector3 eulerAngles
		{
			get { return angles; }
			set { angles = new Vector3(Degrees(value.x), Degrees(value.y), Degrees(value.z)); }
		}
		static float Degrees(float a) { a %= 360; return a < 0 ? a + 360 : a; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		/// <summary>
		/// The values are dropped, unlike Unity's Rect, which stores them.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	public enum TextAnchor { UpperLeft }
	public enum HideFlags { None, HideAndDontSave }
	public enum KeyCode { None, Escape }
	public class ExecuteInEditMode : Attribute { }

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static System.Random numbers = new System.Random();
		public static void InitState(int seed) { numbers = new System.Random(seed); }
		public static int Range(int min, int max) { return numbers.Next(min, max); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values that can be assigned here; in Unity they are read-only and come from the
		/// display.
		/// </summary>
		public static int width = 720, height = 1280;
	}

	public static class Input
	{
		public static Vector3 acceleration;
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == Engine.keyDown; }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		public static void OpenURL(string url) { Engine.openedUrl = url; }
		public static void Quit() { Engine.quit = true; }
	}

	/// <summary>Kept in memory; the host saves them to a plain file, a line "key=value" each.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> keys = new Dictionary<string, string>();

		public static int GetInt(string key) { return int.TryParse(GetString(key), out int v) ? v : 0; }
		public static void SetInt(string key, int value) { keys[key] = "" + value; }
		public static string GetString(string key) { return keys.TryGetValue(key, out string v) ? v : ""; }
		public static void SetString(string key, string value) { keys[key] = value; }
		public static void DeleteAll() { keys.Clear(); }
		public static void Save(string path) { File.WriteAllLines(path, keys.Select(k => k.Key + "=" + k.Value)); }
		public static void Load(string path)
		{
			foreach (string[] k in File.ReadAllLines(path).Select(l => l.Split('=', 2)).Where(k => k.Length == 2)) keys[k[0]] = k[1];
		}
	}

	public static class Physics
	{
		/// <summary>
		/// Only an object's position is tested against the sphere; Unity tests the collider's whole
		/// shape.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>())
				.Where(c => (c.transform.position - position).magnitude <= radius).ToArray();
		}
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Keeps the labels of the last OnGUI pass for the host to show.</summary>
	public static class GUI
	{
		public static List<KeyValuePair<string, GUIStyle>> labels = new List<KeyValuePair<string, GUIStyle>>();
		public static void Label(Rect position, string text, GUIStyle style) { labels.Add(new KeyValuePair<string, GUIStyle>(text, style)); }
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState { public Color textColor; }
	public class Collider : Component { }
	public class Camera : Behaviour { }
	public class AudioClip : Object { }
	public class AudioListener : Behaviour { public static float volume = 1; }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Renderer : Component { public Material material = new Material(); }
	public class TextMesh : Component { public string text = ""; }
	public class GUITexture : Behaviour { public Texture texture; }

	/// <summary>No simulation: a push only changes the velocity.</summary>
	public class Rigidbody : Component
	{
		public Vector3 centerOfMass;
		public Vector3 velocity;

		/// <summary>A push of one physics step (0.02 s, mass 1) away from the point, lifted by upwards,
		/// falling to nothing at the radius.</summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwards)
		{
			Vector3 away = transform.position - position;
			float distance = away.magnitude;
			if (distance > radius) return;
			away.y += upwards;
			velocity = velocity + away * (force * (1 - distance / radius) * 0.02f / Math.Max(away.magnitude, 1e-6f));
		}
	}

	/// <summary>There is no sound output here: Play plays nothing.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { }
	}

	/// <summary>Plays its clip for a second; nothing is animated here.</summary>
	public class Animation : Behaviour
	{
		double end = -1;
		public bool isPlaying { get { return Engine.now < end; } }
		public void Play() { end = Engine.now + 1; }
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Vector2 pixelOffset;
		public int fontSize;
	}
}
