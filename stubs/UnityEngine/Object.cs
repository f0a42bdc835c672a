// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform,
// with the life cycle the engine runs (Awake, OnEnable, OnDisable, Start, Update, Invoke, OnDestroy) driven by EngineHost.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public static implicit operator bool(Object o) { return o != null; }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			return Instantiate(original, source.transform.position, source.transform.localRotation);
		}

		/// <summary>Clones the whole hierarchy; references inside it point into the clone, arrays are copied.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (Object o in new List<Object>(map.Values)) {
				if (o is Component && !(o is Transform)) Remap((Component)o, map);
			}
			clone.transform.localRotation = rotation;
			EngineHost.AddRoot(clone);
			clone.transform.position = position;
			EngineHost.Activate(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, false);
			go.activeFlag = source.activeFlag;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localEulerAngles = source.transform.localEulerAngles;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				// MemberwiseClone copies every field, serialized or not, and keeps a List or other
				// reference shared with the source unless Remap swaps it. Unity's Instantiate
				// copies only serialized fields, giving each clone its own lists.
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				copy.ResetState();
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) {
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.SetParentKeepLocal(go.transform);
			}
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if (v is Object && map.ContainsKey((Object)v)) {
						f.SetValue(c, map[(Object)v]);
					} else if (v is Array) {
						Array copy = (Array)((Array)v).Clone();
						for (int i = 0; i < copy.Length; i++) {
							object e = copy.GetValue(i);
							if (e is Object && map.ContainsKey((Object)e)) copy.SetValue(map[(Object)e], i);
						}
						f.SetValue(c, copy);
					}
				}
			}
		}

		public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj, 0); }
		public static void Destroy(Object obj, float t) { EngineHost.QueueDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
			go.transform.root.gameObject.persistent = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool persistent;
		internal bool inScene;
		internal bool isPrefab;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (register) EngineHost.AddRoot(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool IsLive { get { return !destroyed && transform.root.gameObject.inScene; } }

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			if (value) {
				activeFlag = true;
				EngineHost.Activate(this);
			} else {
				EngineHost.Deactivate(this);
				activeFlag = false;
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			EngineHost.ActivateOne(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return c as T;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add(c as T);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool includeInactive) where T : class
		{
			if (!includeInactive && !go.activeSelf) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children) Collect(child.gameObject, list, includeInactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		/// <summary>Calls the named method, whatever its access, on every component that has it.</summary>
		public bool SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is Behaviour || c is MonoBehaviour) received |= EngineHost.Call(c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
			return received;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		internal virtual void ResetState() { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, enabledCalled, started;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (value) EngineHost.ActivateOne(this);
				else if (enabledCalled) {
					enabledCalled = false;
					EngineHost.Call(this, "OnDisable", null);
				}
			}
		}

		internal override void ResetState() { awoken = enabledCalled = started = false; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

		internal override void ResetState()
		{
			base.ResetState();
			invokes = new List<KeyValuePair<float, string>>();
		}

		public void Invoke(string methodName, float time) { invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName)); }
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.Value == methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				// Only the world position is kept across the reparent; Unity also keeps world
				// rotation and scale.
				SetParentKeepLocal(value);
				position = world;
			}
		}

		internal void SetParentKeepLocal(Transform value)
		{
			bool wasRoot = parentTransform == null;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) {
				value.children.Add(this);
				if (wasRoot) EngineHost.RemoveRoot(gameObject);
			} else {
				EngineHost.AddRoot(gameObject);
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Vector3 position {
			// World position is just the sum of local positions up the parents, ignoring parent
			// rotation and scale, which Unity applies.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion localRotation {
			get { return Quaternion.Euler(localEulerAngles); }
			set { localEulerAngles = value.euler; }
		}

		public Transform FindChild(string childName)
		{
			foreach (Transform t in children) if (t.name == childName && !t.destroyed) return t;
			return null;
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.FindChild(part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform GetChild(int index) { return children[index]; }
		public int GetChildCount() { return children.Count; }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// Adds straight to localPosition; Unity's Translate moves along the object's own rotated
		/// axes by default.
		/// </summary>
		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
		/// <summary>
		/// Adds Euler angles component-wise; Unity composes the rotation as a quaternion, which
		/// differs once more than one axis turns.
		/// </summary>
		public void Rotate(float x, float y, float z) { localEulerAngles += new Vector3(x, y, z); }
	}
}
