// Stand-in for the Unity engine: only the members that the game's scripts and the example call.
// Nothing is drawn, simulated or played. Host is the example's side: it registers the scene
// builders, starts the game and runs frames, as the real engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float frameTime = 0.05f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<GameObject> roots = new List<GameObject>();
		public static string scene;
		public static bool quitting;
		internal static string next;
		internal static readonly List<Coroutine> routines = new List<Coroutine>();

		public static void Boot(string firstScene)
		{
			PlayerPrefs.values.Clear();
			Time.timeScale = 1;
			AudioListener.volume = 1;
			quitting = false;
			next = firstScene;
			Load();
		}

		// One frame: Start where due, the host's input, Update, coroutines, then a requested scene load.
		public static void Frame(Action input = null)
		{
			Time.deltaTime = frameTime * Time.timeScale;
			foreach (Component c in Components())
				if (!c.started && c.gameObject.activeInHierarchy) {
					c.started = true;
					c.Call("Start");
				}
			input?.Invoke();
			foreach (Component c in Components())
				if (c.started && c.gameObject.activeInHierarchy)
					c.Call("Update");
			foreach (Coroutine c in routines.ToList())
				if (routines.Contains(c) && c.owner.gameObject.activeInHierarchy && (c.wait -= Time.deltaTime) <= 0 && !Step(c))
					routines.Remove(c);
			Input.held = KeyCode.None;
			Input.mouseUp = false;
			if (next != null)
				Load();
		}

		// Active objects of the running scene, parents before children.
		public static IEnumerable<GameObject> All()
		{
			return roots.ToList().SelectMany(Tree);
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			return go.active ? go.transform.children.ToList().SelectMany(t => Tree(t.gameObject)).Prepend(go) : Enumerable.Empty<GameObject>();
		}

		static List<Component> Components()
		{
			return All().SelectMany(g => g.components).ToList();
		}

		static void Load()
		{
			scene = next;
			next = null;
			roots.Clear();
			routines.Clear();
			scenes[scene]();
			foreach (GameObject go in roots.ToList())
				Enable(go);
		}

		internal static void Enable(GameObject go)
		{
			if (!go.active)
				return;
			foreach (Component c in go.components.ToList()) {
				if (!c.awoken) {
					c.awoken = true;
					c.Call("Awake");
				}
				c.Call("OnEnable");
			}
			foreach (Transform child in go.transform.children.ToList())
				Enable(child.gameObject);
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			if (Step(c))
				routines.Add(c);
			return c;
		}

		static bool Step(Coroutine c)
		{
			if (!c.routine.MoveNext())
				return false;
			c.wait = (c.routine.Current as WaitForSeconds)?.seconds ?? 0;
			return true;
		}
	}

	public class Object
	{
		public string name { get; set; }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject copy = (original as GameObject).Copy(null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.Enable(copy);
			return copy as T;
		}

		/// <summary>
		/// Detaches the object at once and handles only GameObjects; Unity destroys at the end of
		/// the frame and also accepts components.
		/// </summary>
		public static void Destroy(Object obj)
		{
			(obj as GameObject).transform.Detach();
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		public string tag = "Untagged";
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null ? Host.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Deactivating calls no OnDisable here, unlike Unity; activating runs Awake where due and
		/// OnEnable through Host.Enable.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy)
				Host.Enable(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Host.All().FirstOrDefault(g => g.tag == tag);
		}

		/// <summary>
		/// With no receiver this throws MissingMethodException; Unity's default logs an error
		/// instead.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (components.ToList().Count(c => c.Call(methodName, value)) == 0)
				throw new MissingMethodException(name + " has no " + methodName);
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, active = active };
			copy.transform.parent = parent;
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.components.AddRange(components.Select(c => c.Clone(copy)));
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return Host.Tree(gameObject).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}

		public T GetComponentInParent<T>()
		{
			T found = default(T);
			for (Transform t = transform; t != null && found == null; t = t.parent)
				found = t.GetComponent<T>();
			return found;
		}

		// Calls a message method (Awake, Update, OnTriggerEnter, a button's handler) if this script has it.
		internal bool Call(string method, object arg = null)
		{
			MethodInfo m = Method(method);
			if (m == null)
				return false;
			m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
			return true;
		}

		internal MethodInfo Method(string name)
		{
			return GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		internal Component Clone(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform up;

		public Transform parent {
			get { return up; }
			set {
				Detach();
				up = value;
				if (value == null)
					Host.roots.Add(gameObject);
				else
					value.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		internal void Detach()
		{
			if (up == null)
				Host.roots.Remove(gameObject);
			else
				up.children.Remove(this);
			up = null;
		}
	}

	public class MonoBehaviour : Component
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.Run(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Host.Run(this, (IEnumerator)Method(methodName).Invoke(this, null), methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Host.routines.RemoveAll(c => c.routine == routine);
		}

		public void StopCoroutine(string methodName)
		{
			Host.routines.RemoveAll(c => c.owner == this && c.name == methodName);
		}

		public void Invoke(string methodName, float time)
		{
			StartCoroutine(After(methodName, time));
		}

		IEnumerator After(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Call(methodName);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal float wait;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion
	{
		public static readonly Quaternion identity = new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Color32
	{
		readonly byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public class Camera : Component
	{
		public static Camera main {
			get { return Host.All().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		// An orthographic view along z: the screen point is the world's x and y.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = new Vector3(position.x, position.y, transform.position.z) };
		}
	}

	public struct Ray
	{
		internal Vector3 origin;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Collider : Component
	{
	}

	public static class Physics
	{
		// The nearest active collider, a unit square around its position, under the ray.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit {
				collider = Host.All().Select(g => g.GetComponent<Collider>())
					.Where(c => c != null && Math.Abs(c.transform.position.x - ray.origin.x) <= 0.5f && Math.Abs(c.transform.position.y - ray.origin.y) <= 0.5f && c.transform.position.z >= ray.origin.z)
					.OrderBy(c => c.transform.position.z).FirstOrDefault()
			};
			return hitInfo.collider != null;
		}
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public struct Touch
	{
	}

	public static class Input
	{
		public static KeyCode held;
		public static bool mouseUp;
		public static Vector3 mousePosition;

		/// <summary>
		/// True only in the frame the host sets the key, while Unity reports it on every frame the
		/// key is held.
		/// </summary>
		public static bool GetKey(KeyCode key)
		{
			return key == held;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory and Boot clears them; Unity keeps PlayerPrefs between runs.
		/// </summary>
		public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		public static int GetInt(string key)
		{
			return values.TryGetValue(key, out object v) && v is int i ? i : 0;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static string GetString(string key)
		{
			return values.TryGetValue(key, out object v) && v is string s ? s : "";
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		// No speaker here: nothing is played.
		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static void LoadLevel(string name)
		{
			SceneManagement.SceneManager.LoadScene(name);
		}

		/// <summary>
		/// Unity closes the player; here the call prints and sets a flag that ends Program's loop.
		/// </summary>
		public static void Quit()
		{
			Console.WriteLine("Quit requested");
			Host.quitting = true;
		}

		/// <summary>
		/// Prints the address instead of opening it.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("Open " + url);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Host.next = sceneName;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Slider : Component
	{
		public float value;
	}

	public class Image : Component
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Button : Component
	{
	}

	public class ScrollRect : Component
	{
	}
}
