// Stand-in for the Unity engine (UnityEngine), part 1: game objects, components, transforms and the
// built-in components that the game's scripts use. Not the engine: Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's scene objects. Each GameObject registers itself with Engine when built and
	/// keeps its components in a list that starts with its Transform. Instantiate deep-copies a
	/// hierarchy, redirects copied fields that pointed into the original, and hands the copy to
	/// Engine.Awaken, while Destroy only queues the object for Engine.
	/// </summary>
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Copies a game object with its children and components; references inside the copy that
		/// point into the original point at the copy.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<GameObject> copies = new List<GameObject>();
			// Only a GameObject can be passed here: a component throws InvalidCastException in
			// this stub, whereas Unity clones the component's whole game object and returns the
			// matching component of the copy.
			GameObject root = Copy((GameObject)original, map, copies);
			foreach (GameObject g in copies)
				foreach (Component c in g.components)
					for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							object v = f.GetValue(c);
							if (v != null && map.TryGetValue(v, out object w)) f.SetValue(c, w);
							else if (v is IList && !(v is Array)) f.SetValue(c, Activator.CreateInstance(v.GetType(), v));
						}
			root.name += "(Clone)";
			root.transform.mParent = null;
			foreach (GameObject g in copies)
				if (g.transform.mParent != null) g.transform.mParent.children.Add(g.transform);
			Engine.Awaken(root);
			return root;
		}

		static GameObject Copy(GameObject g, Dictionary<object, object> map, List<GameObject> copies)
		{
			GameObject copy = new GameObject(g.name) { tag = g.tag, bActive = g.bActive };
			copy.components.Clear();
			map[g] = copy;
			copies.Add(copy);
			foreach (Component c in g.components)
			{
				Component cc = (Component)c.MemberwiseClone();
				map[c] = cc;
				copy.components.Add(cc);
				if (cc is Behaviour b) b.bAwake = b.bStart = false;
				if (cc is Transform t)
				{
					copy.transform = t;
					t.children = new List<Transform>();
				}
			}
			foreach (Transform child in g.transform.children) Copy(child.gameObject, map, copies);
			return copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			// A component passed here throws InvalidCastException in this stub, unlike Unity,
			// which destroys just that component and leaves its game object.
			Engine.destroyQueue.Add((GameObject)obj);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).bKeep = true;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool bActive = true, bScene = true, bKeep, bDestroyed;
		static Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return bActive; } }
		public bool activeInHierarchy
		{
			get { return bActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bActive = value;
			Engine.Awaken(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type type;
			if (!componentTypes.TryGetValue(className, out type))
				componentTypes[className] = type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
					.First(t => t.Name == className && typeof(Component).IsAssignableFrom(t));
			return AddComponent(type);
		}

		Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Awaken(this);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		/// <summary>Skips inactive objects, and so returns nothing for an inactive object.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			if (!activeInHierarchy) return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) child.gameObject.Collect(found);
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
		}

		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(g => g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.Objects.FirstOrDefault(g => g.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool bAwake, bStart;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield now; the frames step it on.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	/// <summary>Positions add up along the parents; rotation and the parents' scale are left out.</summary>
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal Transform mParent;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (mParent != null) mParent.children.Remove(this);
				// Keeps localPosition, so the world position shifts with the new parent; Unity's
				// parent setter keeps the world position instead and adjusts the local one.
				mParent = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return Engine.Objects.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float fHeight = Screen.height * rect.height, fUnit = fHeight / (2 * orthographicSize);
			Vector3 c = transform.position;
			return new Vector3(Screen.width * (rect.x + rect.width / 2) + (position.x - c.x) * fUnit,
				Screen.height * rect.y + fHeight / 2 + (position.y - c.y) * fUnit, position.z - c.z);
		}
	}

	/// <summary>Plays nothing: a sound played is printed, and mute is kept.</summary>
	public class AudioSource : Behaviour
	{
		public bool mute;

		public void PlayOneShot(AudioClip clip)
		{
			Engine.Print("sound " + clip.name + (mute ? " (muted)" : ""));
		}
	}

	public class AudioClip : Object { }
	public class Texture2D : Object { }
	public class TextAsset : Object { public string text; }
	public class Material : Object { public Texture2D mainTexture; }

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }

	public class Renderer : Component
	{
		internal Material[] mMaterials = new Material[0];
		bool bOwn;

		/// <summary>The renderer's own copies of its materials, made on first use.</summary>
		public Material[] materials
		{
			get
			{
				if (!bOwn) mMaterials = mMaterials.Select(m => new Material { name = m.name, mainTexture = m.mainTexture }).ToArray();
				bOwn = true;
				return mMaterials;
			}
		}
	}
}
