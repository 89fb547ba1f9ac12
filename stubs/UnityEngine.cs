// Stand-in for the Unity engine (UnityEngine and UnityEngine.SceneManagement), not Unity itself:
// only the members that the game's scripts and the start call. It keeps the Unity behaviour they
// rely on: activation down the hierarchy, the MonoBehaviour lifecycle by method name, Invoke on
// scaled time, scenes built by name at the end of a frame, and PlayerPrefs in a plain text file.
// Nothing is drawn or heard: sprites and clips are names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// The argument is cast to GameObject, so passing a component throws here. Unity accepts a
		/// component and keeps its GameObject.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject)target).persistent = true;
		}
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal bool persistent;
		bool active = true;
		readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (active == value) return;
			var tree = Tree ().ToList ();
			var was = tree.Select (g => g.activeInHierarchy).ToList ();
			active = value;
			for (int i = 0; i < tree.Count; i++)
				foreach (var b in tree [i].GetComponents<MonoBehaviour> ()) b.Activation (was [i]);
		}

		IEnumerable<GameObject> Tree ()
		{
			yield return this;
			foreach (var child in transform.children)
				foreach (var g in child.gameObject.Tree ()) yield return g;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			(c as MonoBehaviour)?.Activation (false);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public static GameObject FindWithTag (string tag)
		{
			// A tag that is not defined simply gives null here, whereas Unity throws.
			return Engine.objects.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
		}

		public void SendMessage (string methodName, object value)
		{
			// A message with no receiver does nothing here; Unity's default requires a receiver
			// and logs an error.
			foreach (var b in GetComponents<MonoBehaviour> ()) b.Call (methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class MonoBehaviour : Component
	{
		bool awoken;
		internal bool started;

		// Awake the first time the object is active in the hierarchy, then OnEnable; OnDisable
		// when it stops being so. Held back while a scene is being built.
		internal void Activation (bool wasActive)
		{
			bool now = gameObject.activeInHierarchy;
			if (Engine.building || now == wasActive) return;
			if (!now) {
				Call ("OnDisable");
				return;
			}
			if (!awoken) {
				awoken = true;
				Call ("Awake");
			}
			Call ("OnEnable");
		}

		internal void Call (string method, params object[] args)
		{
			var m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try {
				m.Invoke (this, m.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}

		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add ((this, methodName, Engine.time + time));
		}

		public void CancelInvoke (string methodName)
		{
			Engine.invokes.RemoveAll (i => i.target == this && i.method == methodName);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) { return children [index]; }

		public Vector3 forward
		{
			get {
				float x = eulerAngles.x * MathF.PI / 180, y = eulerAngles.y * MathF.PI / 180;
				return new Vector3 (MathF.Cos (x) * MathF.Sin (y), -MathF.Sin (x), MathF.Cos (x) * MathF.Cos (y));
			}
		}

		// Adds the angles: exact for the turns about one axis that the scripts make.
		public void Rotate (Vector3 eulers, Space relativeTo)
		{
			// relativeTo is ignored, and a negative sum stays negative, whereas Unity reports
			// eulerAngles between 0 and 360.
			eulerAngles = new Vector3 ((eulerAngles.x + eulers.x) % 360, (eulerAngles.y + eulers.y) % 360, (eulerAngles.z + eulers.z) % 360);
		}
	}

	public class RectTransform : Component
	{
		public Vector2 offsetMin;
		public Vector2 offsetMax;
	}

	public enum Space { World, Self }

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator * (Vector3 v, float f) { return new Vector3 (v.x * f, v.y * f, v.z * f); }
	}

	public class Camera : Component
	{
		public static Camera main
		{
			get { return GameObject.FindWithTag ("MainCamera")?.GetComponent<Camera> (); }
		}
	}

	public class AudioSource : Component
	{
		public float volume = 1;
		public bool mute;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		/// <summary>
		/// Nothing is played and isPlaying is left unchanged, whereas Unity plays the clip.
		/// </summary>
		public void PlayOneShot (AudioClip clip) { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AsyncOperation { }

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// Each frame lasts a fixed 1/32 second scaled by timeScale, whereas Unity uses the real
		/// frame duration.
		/// </summary>
		public static float deltaTime { get { return Engine.frameTime * timeScale; } }
	}

	public static class Mathf
	{
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.scenes.IndexOf (Engine.scene); } }
		public static void LoadLevel (string name) { Engine.loading = name; }
		public static void LoadLevel (int index) { Engine.loading = Engine.scenes [index]; }
		public static void OpenURL (string url) { Console.WriteLine ("Open " + url); }
		public static void Quit () { Engine.quit = true; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		static string file;

		// The start names the file; what it holds is read back, so progress survives a restart.
		public static void Open (string path)
		{
			file = path;
			values.Clear ();
			if (!File.Exists (path)) return;
			foreach (var p in File.ReadAllLines (path).Select (l => l.Split ('\t')))
				values [p [0]] = p [1] == "int" ? int.Parse (p [2]) : p [1] == "float" ? float.Parse (p [2], CultureInfo.InvariantCulture) : p [2];
		}

		public static void Save ()
		{
			File.WriteAllLines (file, values.Select (v => v.Key + "\t" + (v.Value is int ? "int" : v.Value is float ? "float" : "string")
				+ "\t" + Convert.ToString (v.Value, CultureInfo.InvariantCulture)));
		}

		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static int GetInt (string key) { return values.TryGetValue (key, out var v) && v is int i ? i : 0; }
		public static float GetFloat (string key) { return values.TryGetValue (key, out var v) && v is float f ? f : 0; }
		public static string GetString (string key) { return values.TryGetValue (key, out var v) && v is string s ? s : ""; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value; }
	}

	/// <summary>
	/// The stand-in's player loop, driven by the start: scenes in build order, the frame, pending
	/// Invokes and the scene that loads at the end of the frame.
	/// </summary>
	public static class Engine
	{
		public const float frameTime = 1 / 32f;
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static readonly List<string> scenes = new List<string> ();
		public static string scene;
		public static bool quit;
		internal static string loading;
		internal static bool building;
		internal static double time;
		internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)> ();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();

		public static void Register (string name, Action build)
		{
			scenes.Add (name);
			builders [name] = build;
		}

		public static void Reset ()
		{
			Unload (true);
			scenes.Clear ();
			builders.Clear ();
			loading = null;
			quit = false;
		}

		public static void Frame ()
		{
			Starts ();
			foreach (var b in Behaviours ())
				if (b.started && b.gameObject.activeInHierarchy) b.Call ("Update");
			time += Time.deltaTime;
			foreach (var i in invokes.Where (i => i.due <= time).ToList ()) {
				invokes.Remove (i);
				i.target.Call (i.method);
			}
			if (loading != null) {
				string name = loading;
				loading = null;
				LoadNow (name);
			}
		}

		/// <summary>
		/// Unloads the scene (all but DontDestroyOnLoad objects) and builds the named one; Start runs
		/// at once, as it would before any input of the next frame.
		/// </summary>
		public static void LoadNow (string name)
		{
			Unload (false);
			scene = name;
			int first = objects.Count;
			building = true;
			builders [name] ();
			building = false;
			foreach (var g in objects.Skip (first).ToList ())
				foreach (var b in g.GetComponents<MonoBehaviour> ()) b.Activation (false);
			Starts ();
		}

		static void Starts ()
		{
			foreach (var b in Behaviours ())
				if (!b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					b.Call ("Start");
				}
		}

		static List<MonoBehaviour> Behaviours ()
		{
			return objects.SelectMany (g => g.GetComponents<MonoBehaviour> ()).ToList ();
		}

		static void Unload (bool all)
		{
			var gone = objects.Where (g => all || !g.persistent).ToList ();
			foreach (var g in gone.Where (g => g.activeInHierarchy))
				foreach (var b in g.GetComponents<MonoBehaviour> ()) b.Call ("OnDisable");
			objects.RemoveAll (gone.Contains);
			invokes.RemoveAll (i => gone.Contains (i.target.gameObject));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (string sceneName) { Engine.loading = sceneName; }

		public static AsyncOperation LoadSceneAsync (string sceneName)
		{
			// This is the same end-of-frame load as LoadScene, and the returned operation has no
			// progress or isDone, unlike Unity's.
			Engine.loading = sceneName;
			return new AsyncOperation ();
		}
	}
}
