// Stand-in for Unity's engine (UnityEngine): the player side. World keeps the objects, sends the
// messages by reflection and runs the frame; Host is what the game's start and the tests drive:
// scenes, gestures, frames and the printed screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	internal static class World
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static readonly List<KeyValuePair<string, bool>> Loads = new List<KeyValuePair<string, bool>>();
		internal static readonly List<string> Errors = new List<string>();
		static List<MonoBehaviour> batch;

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Live scene objects: prefabs and destroyed objects left out.</summary>
		internal static IEnumerable<GameObject> Objects() { return objects.Where(o => !o.destroyed && !o.IsPrefab).ToList(); }

		internal static IEnumerable<Object> Find(Type type)
		{
			return Objects().SelectMany(o => o.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>().ToList();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Objects().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (batch != null) batch.Add(mb);
			else if (!c.gameObject.IsPrefab) Awake(mb);
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		static MethodInfo Message(Type type, string name, Type arg)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (messages.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1));
			return messages[key] = m;
		}

		internal static bool Has(MonoBehaviour mb, string name) { return Message(mb.GetType(), name, null) != null; }

		internal static void Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Message(mb.GetType(), name, arg == null ? null : arg.GetType());
			if (m == null) return;
			try { m.Invoke(mb, arg == null ? null : new[] { arg }); }
			catch (TargetInvocationException e)
			{
				string text = mb.GetType().Name + "." + name + ": " + e.InnerException;
				Errors.Add(text);
				Console.Error.WriteLine(text);
			}
		}

		internal static void Send(GameObject go, string name, object arg)
		{
			// Disabled behaviours get nothing here; Unity sends collision messages such as
			// OnCollisionEnter to disabled MonoBehaviours too.
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed && mb.enabled) Call(mb, name, arg);
		}

		internal static void Destroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent = null;
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = (Component)obj;
			MonoBehaviour mb = comp as MonoBehaviour;
			if (mb != null && mb.awoken) Call(mb, "OnDestroy");
			comp.destroyed = true;
			if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			List<MonoBehaviour> old = batch;
			batch = new List<MonoBehaviour>();
			GameObject root = Clone(source.transform, null, map, made).gameObject;
			root.name = source.name + "(Clone)";
			List<MonoBehaviour> woken = batch;
			batch = old;
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			if (batch != null) batch.AddRange(woken);
			else foreach (MonoBehaviour mb in woken) Awake(mb);
			return map[original];
		}

		static Transform Clone(Transform source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.gameObject.tag;
			map[source.gameObject] = go;
			map[source] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = source.localPosition;
			go.transform.localRotation = source.localRotation;
			go.transform.localScale = source.localScale;
			foreach (Component c in source.gameObject.components.Skip(1).Where(c => !c.destroyed).ToList())
				map[c] = go.AddComponent(c.GetType());
			foreach (Transform child in source) Clone(child, go.transform, map, made);
			return go.transform;
		}

		/// <summary>Copies what Unity serializes: public and [SerializeField] fields.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.Name == "awoken" || f.Name == "started") continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && t.Assembly != typeof(World).Assembly) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		/// <summary>
		/// What a scene file gives the fields the scene code left empty: Unity deserializes an empty
		/// string, an empty array or list and a new serializable object, never null.
		/// </summary>
		static void Deserialized(MonoBehaviour mb)
		{
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(mb) != null || f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
					Type type = f.FieldType;
					// Only strings, arrays, List<T> and GUIStyle are filled; a field of any other
					// [Serializable] class stays null here, where Unity would create an instance.
					if (type == typeof(string)) f.SetValue(mb, "");
					else if (type.IsArray) f.SetValue(mb, Array.CreateInstance(type.GetElementType(), 0));
					else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(type));
					else if (type == typeof(GUIStyle)) f.SetValue(mb, new GUIStyle());
				}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			System.Collections.IList list = value as System.Collections.IList;
			if (list != null)
			{
				System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			GUIStyle style = value as GUIStyle;
			// Any other value, such as a Dictionary, is shared by reference between clone and
			// original; Unity does not serialize such fields, so its clone keeps what a new
			// instance's initializers give.
			return style != null ? new GUIStyle(style) : value;
		}

		class ReferenceComparer : IEqualityComparer<Object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return o.GetInstanceID(); }
		}

		internal static void Build(string scene, bool additive)
		{
			if (!Scenes.ContainsKey(scene)) throw new ArgumentException("no scene named " + scene);
			if (!additive)
				foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad && !o.prefab && !o.destroyed).ToList()) DestroyNow(go);
			Application.loadedLevelName = scene;
			batch = new List<MonoBehaviour>();
			Scenes[scene]();
			List<MonoBehaviour> built = batch;
			batch = null;
			foreach (MonoBehaviour mb in built) Deserialized(mb);
			foreach (MonoBehaviour mb in built) if (!mb.gameObject.IsPrefab) Awake(mb);
		}

		/// <summary>
		/// FixedUpdate and Update run once each per frame, with no LateUpdate, and OnGUI runs once;
		/// Unity may run FixedUpdate several times or not at all in a frame, calls LateUpdate after
		/// Update and calls OnGUI once per GUI event.
		/// </summary>
		internal static void Frame(FrameInput input)
		{
			Input.Now = input;
			Input.Remember();
			Time.frameCount++;
			Time.time += Time.deltaTime;
			for (int pass = 0; pass < 10; pass++)
			{
				List<MonoBehaviour> fresh = Behaviours().Where(b => !b.started && b.enabled && !b.destroyed).ToList();
				if (fresh.Count == 0) break;
				foreach (MonoBehaviour mb in fresh) { Awake(mb); mb.started = true; Call(mb, "Start"); }
			}
			foreach (string step in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour mb in Behaviours())
					if (mb.started && mb.enabled && !mb.destroyed) Call(mb, step);
			foreach (Animator a in Object.FindObjectsOfType<Animator>()) if (a.enabled) a.Tick(Time.deltaTime);
			foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>()) s.Tick(Time.deltaTime);
			// Physics steps after Update here; in Unity the physics step follows FixedUpdate and
			// comes before Update.
			Physics.Step(Time.deltaTime);
			GUI.Items.Clear();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.started || !mb.enabled || mb.destroyed || !Has(mb, "OnGUI")) continue;
				GUI.color = Color.white;
				GUI.depth = 0;
				GUI.Owner = mb;
				GUI.FieldIndex = 0;
				int first = GUI.Items.Count;
				Call(mb, "OnGUI");
				for (int i = first; i < GUI.Items.Count; i++) GUI.Items[i].Depth = GUI.depth;
			}
			// Queued destroys run only after OnGUI, so an object destroyed in Update still draws
			// its OnGUI this frame; Unity removes it after the Update loop, before OnGUI.
			foreach (KeyValuePair<Object, float> d in doomed.Where(d => d.Value <= Time.time + 1e-4f).ToList())
			{
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
			List<KeyValuePair<string, bool>> loads = Loads.ToList();
			Loads.Clear();
			foreach (KeyValuePair<string, bool> load in loads) Build(load.Key, load.Value);
		}

		internal static void Clear()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
			objects.Clear();
			doomed.Clear();
			Loads.Clear();
			Errors.Clear();
			GUI.Items.Clear();
			GUI.Focus = null;
			Time.time = 0;
			Time.frameCount = 0;
			Input.Now = new FrameInput();
		}
	}

	/// <summary>
	/// What Unity's player would be: the game's start and the tests register the scenes, queue
	/// gestures in GUI coordinates (origin top left), run frames and read the screen.
	/// </summary>
	public static class Host
	{
		static readonly Queue<FrameInput> pending = new Queue<FrameInput>();

		public static void RegisterScene(string name, Action build) { World.Scenes[name] = build; }

		/// <summary>Destroys everything and starts the clock again.</summary>
		public static void Reset()
		{
			World.Clear();
			pending.Clear();
		}

		/// <summary>Loads a scene at once, as Application.LoadLevel does at the end of a frame.</summary>
		public static void Load(string scene) { World.Build(scene, false); }

		/// <summary>Makes go a prefab: a template that gets no messages and that FindObjectOfType does not see.</summary>
		public static void MarkPrefab(GameObject go) { go.prefab = true; }

		public static void SetScreen(int width, int height) { UnityEngine.Screen.width = width; UnityEngine.Screen.height = height; }

		public static IList<string> Errors { get { return World.Errors; } }

		static Touch TouchAt(float x, float y, TouchPhase phase, Vector2 delta)
		{
			return new Touch { position = new Vector2(x, UnityEngine.Screen.height - y), phase = phase, deltaPosition = delta, tapCount = 1 };
		}

		static FrameInput With(Touch t)
		{
			FrameInput f = new FrameInput();
			f.Touches.Add(t);
			return f;
		}

		public static void Tap(float x, float y)
		{
			pending.Enqueue(With(TouchAt(x, y, TouchPhase.Began, Vector2.zero)));
			pending.Enqueue(With(TouchAt(x, y, TouchPhase.Ended, Vector2.zero)));
		}

		public static void Drag(float x1, float y1, float x2, float y2, int steps = 10)
		{
			pending.Enqueue(With(TouchAt(x1, y1, TouchPhase.Began, Vector2.zero)));
			Vector2 step = new Vector2((x2 - x1) / steps, -(y2 - y1) / steps);
			for (int i = 1; i <= steps; i++)
				pending.Enqueue(With(TouchAt(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, TouchPhase.Moved, step)));
			pending.Enqueue(With(TouchAt(x2, y2, TouchPhase.Ended, Vector2.zero)));
		}

		public static void Key(KeyCode key)
		{
			FrameInput down = new FrameInput(), up = new FrameInput();
			down.KeysDown.Add(key);
			up.KeysUp.Add(key);
			pending.Enqueue(down);
			pending.Enqueue(up);
		}

		public static void Type(string text)
		{
			FrameInput f = new FrameInput();
			f.Typed = text;
			pending.Enqueue(f);
		}

		/// <summary>Runs the queued gestures' frames, then n more.</summary>
		public static void Run(int n = 0)
		{
			while (pending.Count > 0) World.Frame(pending.Dequeue());
			for (int i = 0; i < n; i++) World.Frame(new FrameInput());
		}

		/// <summary>
		/// The last frame's GUI that lies on the screen, back to front (higher depth first), one line an item; then each
		/// collider at its screen point, each TextMesh text and each AudioSource playing.
		/// </summary>
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GUIItem item in GUI.Items.OrderByDescending(i => i.Depth).ThenBy(i => i.Order))
				if (item.Rect.xMax > 0 && item.Rect.x < UnityEngine.Screen.width && item.Rect.yMax > 0 && item.Rect.y < UnityEngine.Screen.height) sb.AppendLine(item.ToString());
			Camera cam = Camera.main;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (cam == null || !c.enabled) continue;
				Vector3 p = cam.WorldToScreenPoint(c.bounds.center);
				if (p.z > 0 && p.x >= 0 && p.x <= UnityEngine.Screen.width && p.y >= 0 && p.y <= UnityEngine.Screen.height)
					sb.AppendLine("collider " + c.name + " " + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(UnityEngine.Screen.height - p.y));
			}
			foreach (TextMesh t in Object.FindObjectsOfType<TextMesh>())
				if (!string.IsNullOrEmpty(t.text)) sb.AppendLine("text3d " + t.name + " \"" + t.text + "\"");
			foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>())
				if (s.isPlaying) sb.AppendLine("audio " + (s.clip == null ? s.name : s.clip.name) + " volume=" + s.volume.ToString("0.00"));
			return sb.ToString();
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { World.Loads.Add(new KeyValuePair<string, bool>(name, false)); }
		public static void LoadLevelAdditive(string name) { World.Loads.Add(new KeyValuePair<string, bool>(name, true)); }

		/// <summary>GAME_DATA_DIR, else a folder in the user's home; the game appends file names with no separator.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".anatomy-quiz-board") + "/";
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dir + "x")));
				return dir;
			}
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 unless Host.SetScreen changes it; Unity reports the real window or
		/// display size.
		/// </summary>
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public static class Time
	{
		/// <summary>
		/// A fixed 1/30 s every frame, so after 30 frames time is about 1 s however long the frames
		/// took; Unity measures the real time between frames.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	/// <summary>Silent unless GAME_DEBUG_LOG is set: the game logs every frame.</summary>
	public static class Debug
	{
		static readonly bool on = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DEBUG_LOG"));
		public static void Log(object message) { if (on) Console.Error.WriteLine(message); }
		public static void LogError(object message) { if (on) Console.Error.WriteLine("error: " + message); }
		public static void LogWarning(object message) { if (on) Console.Error.WriteLine("warning: " + message); }
	}
}
