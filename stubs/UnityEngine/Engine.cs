// Stand-in for the Unity engine's player loop: the scene list, level loads, messages found by name
// by reflection, what Unity's serializer does at creation, the frame (Start, FixedUpdate steps,
// coroutines, Update, LateUpdate, OnPostRender, deferred destroys, a pending load), Time,
// Application and the coroutine yields. The host drives it; no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool building;
		internal static Action afterLoad;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int pendingLoad = -1;
		static AsyncOperation pendingOp;
		static double fixedTime;
		const float FixedStep = 0.02f;
		public static bool quit;
		public static Dictionary<string, int> layers = new Dictionary<string, int>();

		// Starts afresh: no objects, no scenes, time at zero. PlayerPrefs are read from their file.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Kill(go);
			destroyQueue.Clear(); scenes.Clear(); routines.Clear(); keys.Clear(); layers.Clear();
			pendingLoad = -1; fixedTime = 0; quit = false; afterLoad = null; pendingOp = null;
			Time.time = Time.deltaTime = 0; Time.timeScale = 1;
			Application.loadedLevel = 0; Application.targetFrameRate = -1; Application.capturedScreenshot = null;
			AudioListener.pause = false; AudioSource.lastClipAtPoint = null;
			Screen.width = 1280; Screen.height = 720;
			Handheld.vibrations = 0; Handheld.activityIndicator = false;
			PlayerPrefs.Load();
		}

		public static void PressKey(KeyCode key) { keys.Add(key); }

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static int SceneCount { get { return scenes.Count; } }
		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
		internal static void RequestLoad(int index) { if (index >= 0 && index < scenes.Count) pendingLoad = index; else Debug.LogError("Level " + index + " is not in the build"); }
		internal static AsyncOperation RequestLoadAsync(int index) { RequestLoad(index); return pendingOp = new AsyncOperation(); }

		// Takes a GameObject and its children out of the scene, as a prefab is.
		public static void Unlist(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Unlist(child.gameObject);
		}

		// Loads a level now: everything not kept goes, the scene is built, then Awake and, but for
		// the first scene at start-up, OnLevelWasLoaded; Start follows on the next frame.
		public static void Load(int index, bool loadedByScript = true)
		{
			foreach (GameObject go in objects.ToArray())
				if (go && !go.transform.root.gameObject.kept) Kill(go);
			building = true;
			int first = objects.Count;
			scenes[index].Value();
			building = false;
			Application.loadedLevel = index;
			Awaken(objects.Skip(first).SelectMany(g => g.components).ToList());
			foreach (GameObject go in objects.ToArray())
				if (loadedByScript && go.activeInHierarchy) go.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
			if (pendingOp != null) { pendingOp.isDone = true; pendingOp = null; }
			Action after = afterLoad;
			afterLoad = null;
			after?.Invoke();
		}

		public static void Frame()
		{
			// Every frame lasts exactly 1/targetFrameRate seconds, or 1/60 when that is not above
			// zero, before timeScale applies; Unity measures the real time that passed instead.
			float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Component c in Live())
				if (c is MonoBehaviour mb && !mb.started && Live(c)) { mb.started = true; Call(c, "Start", null); }
			fixedTime += Time.deltaTime;
			while (fixedTime >= FixedStep - 1e-6)
			{
				fixedTime -= FixedStep;
				float frameDelta = Time.deltaTime;
				Time.deltaTime = FixedStep;
				Broadcast("FixedUpdate");
				Time.deltaTime = frameDelta;
			}
			// Coroutines resume here before Update; Unity resumes those waiting on null or
			// WaitForSeconds after Update and before LateUpdate.
			foreach (Routine r in routines.ToArray())
			{
				// Only a destroyed owner ends its coroutines here, so they keep running while the
				// owner's GameObject is inactive; Unity stops them when that GameObject is
				// deactivated.
				if (!r.owner) routines.Remove(r);
				else if (r.Ready()) r.Advance();
			}
			Broadcast("Update");
			Broadcast("LateUpdate");
			foreach (Component cam in Live().Where(c => c is Camera).ToList())
				foreach (Component c in cam.gameObject.components.ToArray())
					if (Live(c)) Call(c, "OnPostRender", null);
			foreach (Object o in destroyQueue.ToArray()) Kill(o);
			destroyQueue.Clear();
			keys.Clear();
			if (pendingLoad >= 0) { int index = pendingLoad; pendingLoad = -1; Load(index); }
		}

		static void Broadcast(string method)
		{
			foreach (Component c in Live()) if (Live(c)) Call(c, method, null);
		}

		static List<Component> Live()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(Live).ToList();
		}
		static bool Live(Component c) { return c && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled); }

		internal static void Kill(Object o)
		{
			if (!o) return;
			o.destroyed = true;
			if (o is GameObject go)
			{
				objects.Remove(go);
				foreach (Component c in go.components) c.destroyed = true;
				foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
				go.transform.parent = null;
			}
			else if (o is Component comp) comp.owner.components.Remove(comp);
		}

		internal static void Awaken(List<Component> components)
		{
			foreach (Component c in components) if (c) Call(c, "Awake", null);
		}

		// Finds the method by name on the component's class or any base class, private ones too,
		// and calls it with the value where it takes one. Unity logs a script's exception and goes on.
		internal static bool Call(Component c, string method, object value)
		{
			string key = c.GetType().FullName + "." + method;
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return false;
			try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
			return true;
		}

		// As Unity's serializer does at creation: [Serializable] class fields get an instance,
		// arrays are empty and strings "".
		internal static void SerializerDefaults(Component c)
		{
			// Only public fields get these defaults here; Unity also fills private fields marked
			// SerializeField.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		// Copies a GameObject with its components, their fields and its children; references to
		// the original's own parts point at the copy's.
		internal static GameObject Clone(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name + (parent == null ? "(Clone)" : "")) { tag = src.tag, layer = src.layer, active = src.active };
			go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = go;
				n.name = go.name;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) Clone(child.gameObject, go.transform, map);
			if (parent != null) return go;
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Every field is copied here, private and unserialized ones too, and a
						// value outside the map is shared by reference, so original and copy hold
						// the same array or list; Unity's Instantiate copies only serialized
						// fields and gives the copy its own arrays and lists.
						object v = f.GetValue(pair.Key);
						if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
						f.SetValue(pair.Value, v);
					}
				if (pair.Value is MonoBehaviour mb) mb.started = false;
			}
			return go;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner, body = routine };
			routines.Add(r);
			r.Advance();
			return new Coroutine();
		}

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public bool Ready()
			{
				object y = body.Current;
				if (y is WaitForSeconds w) return Time.time >= w.until;
				if (y is AsyncOperation op) return op.isDone;
				// Any other yielded value, a Coroutine from a nested StartCoroutine among them,
				// resumes on the next frame; Unity waits for a yielded coroutine to finish.
				return true;
			}
			public void Advance()
			{
				bool more;
				try { more = body.MoveNext(); }
				catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
				if (!more) routines.Remove(this);
			}
		}
	}

	public class Coroutine { }
	public class WaitForSeconds
	{
		internal float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}
	public class AsyncOperation { public bool isDone { get; internal set; } }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; }
	}

	public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android }
	public enum SystemLanguage { English, Spanish }

	public static class Application
	{
		static readonly byte[] blankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		public static int loadedLevel { get; internal set; }
		public static int levelCount { get { return Engine.SceneCount; } }
		public static int targetFrameRate { get; set; }
		public static string capturedScreenshot { get; internal set; }
		/// <summary>
		/// Always reports LinuxPlayer, whatever the machine; Unity reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage
		{
			// Only Spanish or English can come out, and any UI culture other than Spanish reads as
			// English, where Unity tells many more languages apart.
			get { return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "es" ? SystemLanguage.Spanish : SystemLanguage.English; }
		}
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name)); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoadAsync(Engine.SceneIndex(name)); }
		// A licence check: it stays in force and answers no.
		public static bool HasProLicense() { return false; }
		public static void Quit() { Engine.quit = true; }
		// No renderer: the file is a blank placeholder picture.
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, blankPng);
			capturedScreenshot = filename;
		}
	}
}
