// Stand-in for the Unity 4 engine (UnityEngine): a plain scene of GameObjects that the host runs frame by frame.
// It sends the engine's messages by name, keeps transforms with parents, runs coroutines and sends 2-D trigger
// enter between a circle and another collider; it draws nothing and plays nothing. Engine is for the host only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }
	public enum TextAnchor { LowerCenter, MiddleCenter }
	public struct RaycastHit { }
	public static class SleepTimeout { public const int NeverSleep = -1; }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
		internal Vector3 Turn(float degrees)
		{
			double a = degrees * Math.PI / 180;
			return new Vector3((float)(x * Math.Cos(a) - y * Math.Sin(a)), (float)(x * Math.Sin(a) + y * Math.Cos(a)), z);
		}
	}

	public struct Quaternion { }

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf { public static int Abs(int value) { return Math.Abs(value); } }

	public static class Random
	{
		static System.Random s_random = new System.Random();
		public static int seed { set { s_random = new System.Random(value); } }
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// Always a sixtieth of a second scaled by timeScale, whatever the frame took; Unity
		/// measures each frame.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60; } }
	}

	public struct Touch { public Vector2 position; public TouchPhase phase; }

	// One touch and the keys held last only for the frame that the host runs next; a touch is also the mouse.
	public static class Input
	{
		static Touch? s_touch;
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static int touchCount { get { return s_touch.HasValue ? 1 : 0; } }
		public static Touch GetTouch(int index) { return s_touch.Value; }
		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		/// <summary>
		/// The button number is ignored and the single touch is read; Unity reads the mouse button
		/// given.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return 1 == touchCount && TouchPhase.Began == s_touch.Value.phase; }
		public static bool GetMouseButtonUp(int button) { return 1 == touchCount && TouchPhase.Ended == s_touch.Value.phase; }
		public static void SetTouch(TouchPhase phase, Vector2 position) { s_touch = new Touch { phase = phase, position = position }; mousePosition = position; }
		public static void SetKey(KeyCode key) { s_keys.Add(key); }
		internal static void EndFrame() { s_touch = null; s_keys.Clear(); }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static float dpi { get { return 326; } }
		public static int sleepTimeout;
	}

	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

	public static class Application
	{
		/// <summary>
		/// A field the host may set, always Android unless changed; in Unity the platform is
		/// read-only and comes from the running build.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate;
		public static bool hasQuit;
		public static void Quit()
		{
			Debug.Log("Application: quit");
			Engine.SendAll("OnApplicationQuit");
			hasQuit = true;
		}
		public static void OpenURL(string url) { Debug.Log("Application: open " + url); }
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Stand-in", deviceName = "Stand-in", deviceType = "Handheld", graphicsDeviceName = "none", graphicsDeviceVendor = "none", graphicsDeviceVersion = "none";
		public static int graphicsDeviceID, graphicsDeviceVendorID;
	}

	// Kept in PlayerPrefs.txt in the working folder: read on first use, written by Save (the host saves at quit, as Unity does).
	public static class PlayerPrefs
	{
		const string kFile = "PlayerPrefs.txt";
		static Dictionary<string, string> s_values;

		static Dictionary<string, string> values
		{
			get
			{
				if (null == s_values)
				{
					s_values = new Dictionary<string, string>();
					if (File.Exists(kFile))
						foreach (string line in File.ReadAllLines(kFile))
							s_values[line.Split('\t')[0]] = line.Split('\t')[1];
				}
				return s_values;
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(values[key]) : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static string GetString(string key) { return HasKey(key) ? values[key] : string.Empty; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void Save() { File.WriteAllLines(kFile, values.Select(x => x.Key + "\t" + x.Value)); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	// Prefabs are the GameObjects that the host builds inside AddPrefab; sprites are PNGs under Resources/ beside the program.
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
		internal static bool s_isBuilding;

		public static void AddPrefab(string path, Func<GameObject> build)
		{
			s_isBuilding = true;
			try { s_assets[path] = build(); }
			finally { s_isBuilding = false; }
		}

		public static T Load<T>(string path) where T : Object
		{
			Object asset;
			if (s_assets.TryGetValue(path, out asset))
				return asset as T;
			// Only sprites come from files here, and other unregistered paths give null. Width and
			// height are read as big-endian ints from the PNG's IHDR chunk, and no pixels are
			// kept.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (typeof(T) != typeof(Sprite) || false == File.Exists(file))
				return null;
			byte[] png = File.ReadAllBytes(file);
			int width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
			int height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
			return new Sprite { name = path, texture = new Texture2D(width, height) } as T;
		}
	}

	public class Object
	{
		public string name;
		internal bool m_isDestroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool isNullA = ReferenceEquals(a, null) || a.m_isDestroyed;
			bool isNullB = ReferenceEquals(b, null) || b.m_isDestroyed;
			return isNullA || isNullB ? isNullA == isNullB : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Does nothing here, since no scene is ever loaded; Unity keeps the object through scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<object, object>();
			GameObject copy = clone((GameObject)original, null, map);
			// Fields are copied shallowly by MemberwiseClone, so lists and other objects stay
			// shared with the original; Unity copies serialized data instead.
			foreach (Component component in map.Values.OfType<Component>())
				for (Type type = component.GetType(); typeof(Object) != type; type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(component), target;
						Delegate method = value as Delegate;
						if (null != value && map.TryGetValue(value, out target))
							field.SetValue(component, target);
						else if (null != method && null != method.Target && map.TryGetValue(method.Target, out target))
							field.SetValue(component, Delegate.CreateDelegate(method.GetType(), target, method.Method));
					}
			foreach (GameObject go in copy.Tree().Where(x => x.activeInHierarchy).ToList())
				go.Enable();
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate(original);
			// The rotation is ignored here; Unity applies it.
			copy.transform.position = position;
			return copy;
		}

		static GameObject clone(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(original.name) { tag = original.tag, m_isActive = original.m_isActive };
			go.transform.parent = parent;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localScale = original.transform.localScale;
			go.transform.m_angle = original.transform.m_angle;
			map[original] = go;
			map[original.transform] = go.transform;
			foreach (Component component in original.m_components.Where(x => x != original.transform))
			{
				var copy = (Component)component.MemberwiseClone();
				copy.gameObject = go;
				go.m_components.Add(copy);
				map[component] = copy;
			}
			foreach (Transform child in original.transform.m_children)
				clone(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>
		/// Destruction happens at once here, with OnDisable and OnDestroy sent immediately; Unity
		/// destroys at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (null == obj)
				return;
			GameObject go = obj as GameObject;
			if (null != go)
			{
				foreach (GameObject x in go.Tree().ToList())
				{
					bool isActive = x.activeInHierarchy;
					foreach (MonoBehaviour behaviour in x.behaviours)
						Engine.Dispose(behaviour, isActive);
					x.m_isDestroyed = x.transform.m_isDestroyed = true;
					Engine.s_objects.Remove(x);
				}
				go.transform.parent = null;
				return;
			}
			var component = (Component)obj;
			if (component is MonoBehaviour)
				Engine.Dispose((MonoBehaviour)component, component.gameObject.activeInHierarchy);
			component.m_isDestroyed = true;
			component.gameObject.m_components.Remove(component);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_isActive = true;
		readonly bool m_isAsset = Resources.s_isBuilding;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			m_components.Add(transform);
			if (false == m_isAsset)
				Engine.s_objects.Add(this);
		}

		public bool activeSelf { get { return m_isActive; } }
		public bool activeInHierarchy { get { return m_isActive && (null == transform.parent || transform.parent.gameObject.activeInHierarchy); } }
		internal List<MonoBehaviour> behaviours { get { return m_components.OfType<MonoBehaviour>().ToList(); } }

		public T AddComponent<T>() where T : Component
		{
			var component = (T)Activator.CreateInstance(typeof(T));
			component.gameObject = this;
			m_components.Add(component);
			if (component is MonoBehaviour && false == m_isAsset && activeInHierarchy)
				Engine.Wake(component as MonoBehaviour);
			return component;
		}

		public T GetComponent<T>() where T : class { return m_components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// Matches the exact name only; Unity also treats a name with slashes as a path.
		/// </summary>
		public static GameObject Find(string name) { return Engine.s_objects.FirstOrDefault(x => name == x.name && x.activeInHierarchy); }

		public void SetActive(bool value)
		{
			if (value == m_isActive)
				return;
			List<GameObject> active = Tree().Where(x => x.activeInHierarchy).ToList();
			m_isActive = value;
			if (m_isAsset)
				return;
			if (value)
				foreach (GameObject go in Tree().Where(x => x.activeInHierarchy).ToList())
					go.Enable();
			else
				foreach (GameObject go in active)
					foreach (MonoBehaviour behaviour in go.behaviours)
						Engine.Send(behaviour, "OnDisable");
		}

		internal IEnumerable<GameObject> Tree() { return new[] { this }.Concat(transform.m_children.SelectMany(x => x.gameObject.Tree())); }

		internal void Enable()
		{
			foreach (MonoBehaviour behaviour in behaviours)
				Engine.Wake(behaviour);
		}
	}

	public class Component : Object
	{
		GameObject m_gameObject;
		/// <summary>
		/// The name is copied when the component is attached, so a later rename of the GameObject
		/// leaves it stale; in Unity a component's name is its GameObject's.
		/// </summary>
		public GameObject gameObject { get { return m_gameObject; } internal set { m_gameObject = value; name = value.name; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	// Local position, scale and a turn about z; the world values follow the parents.
	public class Transform : Component
	{
		Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal float m_angle;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return m_parent; }
			// Setting the parent keeps localPosition, so the world position moves with the new
			// parent; Unity keeps the world position instead.
			set
			{
				if (null != m_parent)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (null != value)
					value.m_children.Add(this);
			}
		}

		internal float angle { get { return m_angle + (null == parent ? 0 : parent.angle); } }
		internal Vector3 lossyScale { get { return null == parent ? localScale : new Vector3(localScale.x * parent.lossyScale.x, localScale.y * parent.lossyScale.y, localScale.z * parent.lossyScale.z); } }

		public Vector3 position
		{
			get
			{
				if (null == parent)
					return localPosition;
				Vector3 scale = parent.lossyScale;
				return parent.position + new Vector3(localPosition.x * scale.x, localPosition.y * scale.y, localPosition.z * scale.z).Turn(parent.angle);
			}
			set
			{
				if (null == parent)
				{
					localPosition = value;
					return;
				}
				Vector3 scale = parent.lossyScale, local = (value - parent.position).Turn(-parent.angle);
				localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
			}
		}

		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public void Rotate(Vector3 eulerAngles) { m_angle += eulerAngles.z; }

		public Transform FindChild(string path)
		{
			Transform found = this;
			foreach (string name in path.Split('/'))
			{
				found = found.m_children.FirstOrDefault(x => name == x.name);
				if (null == found)
					return null;
			}
			return found;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool m_isAwake, m_isStarted;

		public void StartCoroutine(IEnumerator routine)
		{
			// The first step runs at once, as in Unity, but each later step here runs one frame
			// after the last, whatever was yielded; Unity honours waits such as WaitForSeconds.
			if (routine.MoveNext())
				Engine.s_coroutines.Add(Tuple.Create(this, routine));
		}
	}

	public class Camera : MonoBehaviour
	{
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;

		public static Camera main { get { return Engine.s_objects.Where(x => "MainCamera" == x.tag && x.activeInHierarchy).Select(x => x.GetComponent<Camera>()).FirstOrDefault(x => null != x); } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = orthographicSize * 2 / Screen.height;
			Vector3 center = transform.position;
			return new Vector3(center.x + (position.x - Screen.width / 2f) * unit, center.y + (position.y - Screen.height / 2f) * unit, center.z + position.z);
		}
	}

	public abstract class Collider2D : Component
	{
		// How far a point lies outside the collider, in world units.
		internal abstract float Distance(Vector3 point);

		public bool OverlapPoint(Vector2 point) { return 0 >= Distance(point); }

		internal static bool Overlap(Collider2D a, Collider2D b)
		{
			CircleCollider2D circle = a as CircleCollider2D ?? b as CircleCollider2D;
			Collider2D other = circle == a ? b : a;
			// Only pairs with at least one circle can overlap, so two boxes never touch here,
			// unlike in Unity's physics.
			return null != circle && other.Distance(circle.transform.position) <= circle.worldRadius;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float worldRadius { get { return radius * Math.Abs(transform.lossyScale.x); } }
		internal override float Distance(Vector3 point)
		{
			Vector3 d = point - transform.position;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y) - worldRadius;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override float Distance(Vector3 point)
		{
			Vector3 local = (point - transform.position).Turn(-transform.angle), scale = transform.lossyScale;
			float dx = Math.Max(Math.Abs(local.x) - size.x * Math.Abs(scale.x) / 2, 0);
			float dy = Math.Max(Math.Abs(local.y) - size.y * Math.Abs(scale.y) / 2, 0);
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object { public Texture2D texture; }

	public class SpriteRenderer : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioListener : MonoBehaviour { public static float volume = 1; }

	public class AudioSource : MonoBehaviour
	{
		public void Play() { Debug.Log("Sound: " + name + " plays at volume " + AudioListener.volume); }
	}

	public static class GUI
	{
		// GUI rectangles start at the top left; a touch starts at the bottom left.
		public static bool Button(Rect position, string text)
		{
			Vector3 touch = Input.mousePosition;
			float y = Screen.height - touch.y;
			return Input.GetMouseButtonDown(0) && touch.x >= position.x && touch.x < position.x + position.width && y >= position.y && y < position.y + position.height;
		}
	}

	// For the host only: runs frames, sends application messages, clears the scene.
	public static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Tuple<MonoBehaviour, IEnumerator>> s_coroutines = new List<Tuple<MonoBehaviour, IEnumerator>>();
		static HashSet<Tuple<Collider2D, Collider2D>> s_overlaps = new HashSet<Tuple<Collider2D, Collider2D>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> s_methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		static List<MonoBehaviour> behaviours { get { return s_objects.Where(x => x.activeInHierarchy).SelectMany(x => x.behaviours).ToList(); } }
		static bool isLive(MonoBehaviour behaviour) { return false == behaviour.m_isDestroyed && behaviour.gameObject.activeInHierarchy; }

		public static void RunFrame()
		{
			foreach (MonoBehaviour behaviour in behaviours.Where(x => false == x.m_isStarted))
				if (isLive(behaviour))
				{
					behaviour.m_isStarted = true;
					Send(behaviour, "Start");
				}
			foreach (MonoBehaviour behaviour in behaviours)
				if (isLive(behaviour))
					Send(behaviour, "Update");
			foreach (var coroutine in s_coroutines.ToList())
				if (coroutine.Item1.m_isDestroyed || false == coroutine.Item2.MoveNext())
					s_coroutines.Remove(coroutine);
			// Overlaps are checked after Update and coroutines, whereas Unity runs physics before
			// Update. Only enter is sent, never stay or exit, and no Rigidbody2D or isTrigger is
			// needed.
			triggers();
			SendAll("OnGUI");
			Input.EndFrame();
		}

		static void triggers()
		{
			List<Collider2D> colliders = s_objects.Where(x => x.activeInHierarchy).Select(x => x.GetComponent<Collider2D>()).Where(x => null != x).ToList();
			var overlaps = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (Collider2D.Overlap(colliders[i], colliders[j]))
						overlaps.Add(Tuple.Create(colliders[i], colliders[j]));
			foreach (var pair in overlaps.Where(x => false == s_overlaps.Contains(x)))
			{
				foreach (MonoBehaviour behaviour in pair.Item1.gameObject.behaviours.Where(isLive))
					Send(behaviour, "OnTriggerEnter2D", pair.Item2);
				foreach (MonoBehaviour behaviour in pair.Item2.gameObject.behaviours.Where(isLive))
					Send(behaviour, "OnTriggerEnter2D", pair.Item1);
			}
			s_overlaps = overlaps;
		}

		public static void SendApplicationPause(bool isPause) { SendAll("OnApplicationPause", isPause); }

		internal static void SendAll(string message, params object[] args)
		{
			foreach (MonoBehaviour behaviour in behaviours)
				if (isLive(behaviour))
					Send(behaviour, message, args);
		}

		// Destroys every object, and sets time, input and the application as they are at a start.
		public static void Clear()
		{
			while (0 < s_objects.Count)
				Object.Destroy(s_objects[s_objects.Count - 1]);
			s_coroutines.Clear();
			s_overlaps.Clear();
			Input.EndFrame();
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Application.hasQuit = false;
		}

		internal static void Wake(MonoBehaviour behaviour)
		{
			if (false == behaviour.m_isAwake)
			{
				behaviour.m_isAwake = true;
				Send(behaviour, "Awake");
			}
			Send(behaviour, "OnEnable");
		}

		internal static void Dispose(MonoBehaviour behaviour, bool isActive)
		{
			if (isActive)
				Send(behaviour, "OnDisable");
			Send(behaviour, "OnDestroy");
			behaviour.m_isDestroyed = true;
		}

		internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			var key = Tuple.Create(behaviour.GetType(), message);
			MethodInfo method;
			if (false == s_methods.TryGetValue(key, out method))
			{
				for (Type type = key.Item1; null == method && typeof(MonoBehaviour) != type; type = type.BaseType)
					method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => message == x.Name && args.Length == x.GetParameters().Length);
				s_methods[key] = method;
			}
			if (null != method)
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
