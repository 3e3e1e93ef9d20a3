// Stand-in for the Unity engine (UnityEngine), part 2: the player loop that loads the scenes and runs
// the frames, with the engine's static services (time, input, application, resources, saved settings).
// Not the engine: there is no rendering, physics or sound, and the scenes are built in code by the
// program that registers them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		public const float fStep = 1f / 30;
		public static bool bQuit;
		public static string strScene;
		/// <summary>What the stand-ins print, kept for the program to show.</summary>
		public static List<string> lines = new List<string>();
		/// <summary>The texts that GUI.Label drew in the last frame.</summary>
		public static List<string> gui = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroyQueue = new List<GameObject>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static object oLevel;
		static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static bool bBuilding;
		static int nFrame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float fUntil;
			public int nFrame;
		}

		/// <summary>The active objects of the scene, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects
		{
			get { return objects.Where(g => !g.bDestroyed && g.activeInHierarchy).ToList(); }
		}

		/// <summary>Adds a scene under the next index; build makes its objects and sets their fields.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void Start(int index)
		{
			Application.LoadLevel(index);
			LoadLevel();
		}

		public static void Print(string line)
		{
			lines.Add(line);
		}

		public static void PressKey(KeyCode key)
		{
			keysNext.Add(key);
		}

		/// <summary>Takes an object out of the scene, as a prefab: it gets no messages and is copied by Instantiate.</summary>
		public static void MakePrefab(GameObject g)
		{
			objects.Remove(g);
			g.bScene = false;
			foreach (Transform child in g.transform.children) MakePrefab(child.gameObject);
		}

		/// <summary>Sends a message to every active behaviour, as the engine does with OnApplicationPause.</summary>
		public static void Send(string method, object value)
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, method, value);
		}

		public static void Frame()
		{
			nFrame++;
			Time.unscaledDeltaTime = fStep;
			Time.deltaTime = fStep * Time.timeScale;
			Time.time += Time.deltaTime;
			keysDown = keysNext;
			keysNext = new HashSet<KeyCode>();
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all)
				if (Live(b) && !b.bStart)
				{
					b.bStart = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in all) if (Live(b) && b.bStart) Call(b, "Update");
			foreach (Routine r in routines.ToList())
				if (!Live(r.owner.gameObject)) routines.Remove(r);
				else if (r.nFrame < nFrame && Time.time >= r.fUntil && !Step(r)) routines.Remove(r);
			foreach (MonoBehaviour b in all) if (Live(b) && b.bStart) Call(b, "LateUpdate");
			gui.Clear();
			foreach (MonoBehaviour b in all) if (Live(b) && b.bStart) Call(b, "OnGUI");
			keysDown.Clear();
			FlushDestroyed();
			LoadLevel();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Live(GameObject g)
		{
			return g.bScene && !g.bDestroyed && g.activeInHierarchy;
		}

		static bool Live(MonoBehaviour b)
		{
			return Live(b.gameObject) && b.enabled && b.bAwake;
		}

		/// <summary>Runs Awake on the behaviours of an active scene object and its children that have not had it.</summary>
		internal static void Awaken(GameObject g)
		{
			if (bBuilding || !Live(g)) return;
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
				if (!b.bAwake)
				{
					b.bAwake = true;
					Call(b, "Awake");
				}
			foreach (Transform child in g.transform.children.ToList()) Awaken(child.gameObject);
		}

		/// <summary>A script's method by name, of any access, looked up once for each type.</summary>
		internal static MethodInfo Method(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(Behaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[key] = m;
		}

		/// <summary>Calls a script's message by name, if it has one; an exception is printed and the loop goes on.</summary>
		internal static void Call(Behaviour b, string method, object value = null)
		{
			MethodInfo m = Method(b.GetType(), method);
			if (m == null) return;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (Step(r)) routines.Add(r);
		}

		/// <summary>Runs a routine to its next yield: null waits a frame, WaitForSeconds scaled time.</summary>
		static bool Step(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				return false;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.fUntil = Time.time + (wait == null ? 0 : wait.fSeconds);
			r.nFrame = nFrame;
			return true;
		}

		static void FlushDestroyed()
		{
			List<GameObject> queue = destroyQueue.ToList();
			destroyQueue.Clear();
			foreach (GameObject g in queue) Destroy(g);
		}

		static void Destroy(GameObject g)
		{
			if (g.bDestroyed) return;
			g.bDestroyed = true;
			foreach (Behaviour b in g.components.OfType<Behaviour>()) if (b.bAwake) Call(b, "OnDestroy");
			foreach (Transform child in g.transform.children.ToList()) Destroy(child.gameObject);
			g.transform.parent = null;
			objects.Remove(g);
		}

		/// <summary>Destroys every object, kept ones too, as the engine does when the application quits.</summary>
		public static void Shutdown()
		{
			foreach (GameObject g in objects.ToList()) if (g.transform.parent == null) Destroy(g);
		}

		/// <summary>Loads the scene asked for: the scene's objects go, but for those kept on load.</summary>
		static void LoadLevel()
		{
			if (oLevel == null) return;
			int index = oLevel is int ? (int)oLevel : scenes.FindIndex(s => s.Key == (string)oLevel);
			oLevel = null;
			foreach (GameObject g in objects.ToList()) if (g.transform.parent == null && !g.bKeep) Destroy(g);
			strScene = scenes[index].Key;
			Print("scene " + strScene + " loaded");
			bBuilding = true;
			try
			{
				scenes[index].Value();
			}
			finally
			{
				bBuilding = false;
			}
			foreach (GameObject g in objects.ToList()) if (g.transform.parent == null) Awaken(g);
			FlushDestroyed();
		}
	}

	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime;
		public static float timeScale = 1;
	}

	public static class Input
	{
		/// <summary>True in the one frame after the key was pressed.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keysDown.Contains(key);
		}
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public enum SystemLanguage { Chinese, English, Japanese, Korean, Russian, Unknown }

	public static class Application
	{
		/// <summary>Follows the machine's culture.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "en": return SystemLanguage.English;
					case "ko": return SystemLanguage.Korean;
					case "ja": return SystemLanguage.Japanese;
					case "zh": return SystemLanguage.Chinese;
					case "ru": return SystemLanguage.Russian;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			Engine.oLevel = index;
		}

		public static void LoadLevel(string name)
		{
			Engine.oLevel = name;
		}

		public static void Quit()
		{
			Engine.bQuit = true;
			Engine.Print("application quit");
		}

		public static void OpenURL(string url)
		{
			Engine.Print("open " + url);
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	/// <summary>Saved settings, kept in memory.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static string GetString(string key)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is string ? (string)v : string.Empty;
		}

		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	/// <summary>
	/// Reads the Resources folder beside the assembly: a .png gives a Texture2D, an .obj model a
	/// prefab with a renderer holding one material for each usemtl line, any other file a TextAsset.
	/// </summary>
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object o;
			if (loaded.TryGetValue(path, out o)) return o;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			if (file.EndsWith(".png")) o = new Texture2D();
			else if (file.EndsWith(".obj"))
			{
				GameObject g = new GameObject(path);
				g.AddComponent<Renderer>().mMaterials = File.ReadLines(file).Where(l => l.StartsWith("usemtl "))
					.Select(l => new Material { name = l.Substring(7) }).ToArray();
				Engine.MakePrefab(g);
				o = g;
			}
			else o = new TextAsset { text = File.ReadAllText(file) };
			o.name = Path.GetFileName(path);
			return loaded[path] = o;
		}
	}
}
