// Stand-in for the Unity engine's player loop and scene loading: the start (player/) registers the scenes it builds,
// then runs frames; the engine delivers the life cycle, invokes, touches, keys and scene changes to the game's scripts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<string> Heard = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static string PrefsPath = "playerprefs.txt";
		public static bool QuitRequested;
		public static string SceneName { get; private set; }

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingScene;
		static bool building;

		/// <summary>A GameObject outside every scene: no life cycle runs on it or on what is parented under it.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name, false);
			go.isPrefab = true;
			return go;
		}

		public static List<GameObject> Roots() { return roots.FindAll(r => !r.destroyed); }

		/// <summary>Finds "Root/Child/..." among the live objects, inactive ones included.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (GameObject r in Roots()) {
				if (r.name != parts[0]) continue;
				Transform t = parts.Length == 1 ? r.transform : r.transform.Find(parts[1]);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		/// <summary>A touch: nothing when the object is hidden or its collider is off; else OnMouseDown up from the object, then NGUI's click.</summary>
		public static bool Click(GameObject go)
		{
			if (!go.activeInHierarchy) return false;
			BoxCollider collider = go.GetComponent<BoxCollider>();
			if (collider != null && !collider.enabled) return false;
			for (Transform t = go.transform; t != null; t = t.parent) t.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		public static void Press(KeyCode key) { keysNext.Add(key); }

		public static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject r in Roots()) if (!r.persistent) DestroyNow(r);
			if (!Scenes.ContainsKey(name)) throw new ArgumentException("No scene named " + name);
			SceneName = name;
			building = true;
			int first = roots.Count;
			try {
				Scenes[name]();
			} finally {
				building = false;
			}
			foreach (GameObject r in roots.GetRange(first, roots.Count - first)) Activate(r);
			// As the engine does, the loaded scene has run its Start before it is first drawn.
			Start(Behaviours());
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < (int)Math.Round(seconds * 60); i++) Step();
		}

		/// <summary>One frame of 1/60 s: Start, Update, due invokes, then destroys and a scene load at the end of the frame.</summary>
		public static void Step()
		{
			Time.deltaTime = 1f / 60f;
			Time.time += Time.deltaTime;
			keysHeld.Clear();
			keysHeld.UnionWith(keysNext);
			keysNext.Clear();
			// One walk a frame: what is made during the frame takes part from the next one.
			List<Behaviour> all = Behaviours();
			Start(all);
			foreach (Behaviour b in all) {
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && b.gameObject.IsLive) Call(b, "Update", null);
			}
			RunInvokes(all);
			for (int i = 0; i < destroyQueue.Count; i++) {
				if (destroyQueue[i].Key <= Time.time) {
					DestroyNow(destroyQueue[i].Value);
					destroyQueue.RemoveAt(i--);
				}
			}
			keysHeld.Clear();
			CollectHeard(all);
			if (pendingScene != null) LoadScene(pendingScene);
		}

		static List<Behaviour> Behaviours()
		{
			List<Behaviour> all = new List<Behaviour>();
			foreach (GameObject r in Roots()) all.AddRange(r.GetComponentsInChildren<Behaviour>(true));
			return all;
		}

		static void Start(List<Behaviour> all)
		{
			foreach (Behaviour b in all) {
				if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.IsLive) {
					b.started = true;
					Call(b, "Start", null);
				}
			}
		}

		static void CollectHeard(List<Behaviour> all)
		{
			foreach (Behaviour b in all) {
				AudioSource a = b as AudioSource;
				if (a == null) continue;
				if (a.played && !a.mute) Heard.Add(a.name);
				a.played = false;
			}
		}

		static void RunInvokes(List<Behaviour> all)
		{
			List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> due = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
			foreach (Behaviour b in all) {
				MonoBehaviour m = b as MonoBehaviour;
				if (m == null) continue;
				foreach (KeyValuePair<float, string> i in m.invokes) {
					if (i.Key <= Time.time + 0.0001f) due.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(i.Key, new KeyValuePair<MonoBehaviour, string>(m, i.Value)));
				}
				m.invokes.RemoveAll(i => i.Key <= Time.time + 0.0001f);
			}
			due.Sort((a, b) => a.Key.CompareTo(b.Key));
			foreach (KeyValuePair<float, KeyValuePair<MonoBehaviour, string>> d in due) {
				if (!d.Value.Key.destroyed) Call(d.Value.Key, d.Value.Value, null);
			}
		}

		/// <summary>Drops every object and pending action, for a fresh start in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject r in Roots()) DestroyNow(r);
			roots.Clear();
			destroyQueue.Clear();
			keysNext.Clear();
			keysHeld.Clear();
			Heard.Clear();
			Errors.Clear();
			pendingScene = null;
			QuitRequested = false;
			SceneName = null;
			Time.time = 0;
			PlayerPrefs.Reload();
		}

		internal static void AddRoot(GameObject go)
		{
			if (go.isPrefab || roots.Contains(go)) return;
			roots.Add(go);
			go.inScene = true;
		}

		internal static void RemoveRoot(GameObject go)
		{
			roots.Remove(go);
			go.inScene = false;
		}

		/// <summary>The object became active in a live scene: Awake where not yet run, then OnEnable, down its children.</summary>
		internal static void Activate(GameObject go)
		{
			if (building || !go.IsLive || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) if (c is Behaviour) ActivateOne((Behaviour)c);
			foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
		}

		internal static void ActivateOne(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || building || b.destroyed || !c.gameObject.IsLive || !c.gameObject.activeInHierarchy) return;
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake", null);
			}
			if (b.enabled && !b.enabledCalled && !b.destroyed) {
				b.enabledCalled = true;
				Call(b, "OnEnable", null);
			}
		}

		internal static void Deactivate(GameObject go)
		{
			if (!go.activeSelf) return;
			foreach (Component c in go.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (b != null && b.enabledCalled) {
					b.enabledCalled = false;
					Call(b, "OnDisable", null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (!ReferenceEquals(obj, null)) destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				Behaviour b = c as Behaviour;
				if (b != null && b.enabledCalled) Call(b, "OnDisable", null);
				if (b != null && b.awoken) Call(b, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			if (go.activeInHierarchy && go.IsLive) Deactivate(go);
			MarkDestroyed(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			RemoveRoot(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken) Call(b, "OnDestroy", null);
				c.destroyed = true;
			}
			go.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
		}

		/// <summary>Calls a method by name whatever its access, with the value when it takes one argument.</summary>
		internal static bool Call(Component target, string methodName, object value)
		{
			Type type = target.GetType();
			string key = type.FullName + ":" + methodName;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType) {
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (candidate.Name == methodName && candidate.GetParameters().Length <= 1) {
							m = candidate;
							break;
						}
					}
				}
				methods[key] = m;
			}
			if (m == null) return false;
			try {
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				// As the engine does, a script's exception is logged and the frame goes on.
				Errors.Add(e.InnerException.ToString());
				Debug.LogError(e.InnerException);
			}
			return true;
		}
	}
}
