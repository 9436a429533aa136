// Stand-in for the Unity engine: object model, transforms, the player loop, scenes, time, input,
// application and log. Plain: no rendering, no sound output. The host (example/) registers the
// scene builders and runs frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type[] types;
		public RequireComponent(Type t) { this.types = new[] { t }; }
		public RequireComponent(Type t, Type t2) { this.types = new[] { t, t2 }; }
	}
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float a, float b) { } }

	public class Object
	{
		static int nextId = 1;
		readonly int id = nextId++;
		internal bool destroyed;
		string objectName;
		/// <summary>A component's name is its GameObject's, as in Unity.</summary>
		public string name
		{
			get { return this is Component c && (object)c.go != null ? c.go.objectName : this.objectName; }
			set { if (this is Component c && (object)c.go != null) { c.go.objectName = value; } else { this.objectName = value; } }
		}
		public HideFlags hideFlags;

		public int GetInstanceID() { return this.id; }
		public override string ToString() { return this.name + " (" + this.GetType().Name + ")"; }
		public override bool Equals(object o) { return object.ReferenceEquals(this, o) || (o == null && this.destroyed); }
		public override int GetHashCode() { return this.id; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) { return an && bn; }
			return object.ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) { return; }
			Engine.pendingDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DestroyImmediate(Object obj, bool allowAssets) { Engine.DestroyNow(obj); }
		/// <summary>
		/// The root of the object's tree is marked, so a child keeps its whole tree across loads
		/// here; Unity applies this only to root objects and warns when given a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) { go.transform.root.gameObject.keep = true; }
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, false); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Clone(original, null, false, true, position, rotation);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Engine.Clone(original, parent, false, true, position, rotation);
		}
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, null, false, true, position, rotation);
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.AllObjects)
			{
				if (!go.activeInHierarchy) { continue; }
				if (type.IsInstanceOfType(go)) { found.Add(go); }
				foreach (Component c in go.components) { if (type.IsInstanceOfType(c) && !c.destroyed) { found.Add(c); } }
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) { arr.SetValue(found[i], i); }
			return (Object[])arr;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keep;
		internal bool isPrefab;
		internal int sceneIndex;
		public string tag = "Untagged";
		public int layer;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Type trType = types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform);
			this.tr = (Transform)Activator.CreateInstance(trType);
			this.tr.go = this;
			this.components.Add(this.tr);
			Engine.Register(this);
			foreach (Type t in types) { if (t != trType && !typeof(Transform).IsAssignableFrom(t)) { this.AddComponent(t); } }
		}

		public Transform transform { get { return this.tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return this.active; } }
		public bool activeInHierarchy
		{
			get { return !this.destroyed && !this.isPrefab && this.active && (this.tr.parent == null || this.tr.parent.gameObject.activeInHierarchy); }
		}
		public bool CompareTag(string t) { return this.tag == t; }

		public void SetActive(bool value)
		{
			if (this.active == value) { return; }
			bool was = this.activeInHierarchy;
			if (!value) { Engine.Deactivate(this, was); }
			this.active = value;
			if (value && this.activeInHierarchy) { Engine.Activate(this); }
		}

		internal void ReplaceTransform(Transform t)
		{
			t.go = this;
			t.CopyFrom(this.tr);
			foreach (Transform c in this.tr.children.ToList()) { c.parentT = t; t.children.Add(c); }
			if (this.tr.parentT != null) { int i = this.tr.parentT.children.IndexOf(this.tr); this.tr.parentT.children[i] = t; }
			this.components[this.components.IndexOf(this.tr)] = t;
			this.tr = t;
		}

		public T AddComponent<T>() where T : Component { return (T)this.AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (!(this.tr is RectTransform)) { this.ReplaceTransform(new RectTransform()); }
				return this.tr;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in rc.types) { if (t != type && this.GetComponent(t) == null) { this.AddComponent(t); } }
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			this.components.Add(c);
			c.OnAddedInternal();
			if (!Engine.building && this.activeInHierarchy) { Engine.Awaken(c); }
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in this.components) { if (type.IsInstanceOfType(c) && !c.destroyed) { return c; } }
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in this.components) { if (c.GetType().Name == type && !c.destroyed) { return c; } }
			return null;
		}
		public T GetComponent<T>() { return (T)(object)this.GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return this.components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return this.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }

		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !this.activeInHierarchy) { yield break; }
			yield return this;
			foreach (Transform c in this.tr.children.ToList())
			{
				foreach (GameObject g in c.gameObject.Tree(includeInactive)) { yield return g; }
			}
		}
		public T GetComponentInChildren<T>() { return this.GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return this.GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return this.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return this.Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return this.Tree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		}
		/// <summary>
		/// Every object up the chain is searched whether active or not; Unity's
		/// GetComponentInParent without includeInactive passes over inactive objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = this.tr; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) { return c; }
			}
			return default(T);
		}

		public void SendMessage(string method) { this.SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { this.SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { this.SendMessage(method, null, options); }
		/// <summary>
		/// The options are ignored, so a message that no script takes passes silently here, while
		/// Unity logs an error for RequireReceiver.
		/// </summary>
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			foreach (Component c in this.components.ToList())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) { continue; }
				Engine.Call(mb, method, value);
			}
		}
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (GameObject g in this.Tree(false).ToList()) { g.SendMessage(method, value, options); }
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject g in Engine.AllObjects.Where(o => o.tr.parent == null && o.name == parts[0] && o.activeInHierarchy))
				{
					Transform t = g.tr;
					for (int i = 1; i < parts.Length && t != null; i++) { t = t.Find(parts[i]); }
					if (t != null && t.gameObject.activeInHierarchy) { return t.gameObject; }
				}
				return null;
			}
			return Engine.AllObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined simply matches nothing here; Unity throws an exception for a
		/// tag missing from its tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.AllObjects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return this.go; } }
		public Transform transform { get { return this.go.transform; } }
		public string tag { get { return this.go.tag; } set { this.go.tag = value; } }
		public bool CompareTag(string t) { return this.go.tag == t; }
		internal virtual void OnAddedInternal() { }

		public Component GetComponent(Type type) { return this.go.GetComponent(type); }
		public Component GetComponent(string type) { return this.go.GetComponent(type); }
		public T GetComponent<T>() { return this.go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return this.go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return this.go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return this.go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return this.go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return this.go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return this.go.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return this.go.GetComponentInParent<T>(); }
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { this.go.SendMessage(method, value, options); }
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { this.go.BroadcastMessage(method, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get { return this.isEnabled; }
			set
			{
				if (this.isEnabled == value) { return; }
				this.isEnabled = value;
				if (this is MonoBehaviour mb && mb.awoken && this.go.activeInHierarchy)
				{
					Engine.Call(mb, value ? "OnEnable" : "OnDisable", null);
				}
			}
		}
		public bool isActiveAndEnabled { get { return this.isEnabled && this.go != null && this.go.activeInHierarchy; } }
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal Coroutine waitingOn;
		internal float waitUntil = -1f;
	}
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { this.seconds = s; } }
	/// <summary>
	/// Engine.Step waits only on WaitForSeconds and coroutines, so a yield of WaitForEndOfFrame or
	/// WaitForFixedUpdate resumes at the next frame's coroutine step, like a yield of null; Unity
	/// resumes them at the end of the frame and after the next FixedUpdate.
	/// </summary>
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this };
			this.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return this.StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.Call(this, methodName, value) as IEnumerator;
			return routine == null ? null : this.StartCoroutine(routine);
		}
		public void StopCoroutine(Coroutine c) { if (c != null) { c.done = true; } }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in this.coroutines) { if (c.routine == routine) { c.done = true; } } }
		public void StopAllCoroutines() { foreach (Coroutine c in this.coroutines) { c.done = true; } }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time }); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.target == this && i.method == methodName); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyFrom(Transform t)
		{
			this.parentT = t.parentT; this.localPosition = t.localPosition; this.localRotation = t.localRotation; this.localScale = t.localScale;
		}

		public Transform parent
		{
			get { return this.parentT; }
			set { this.SetParent(value, true); }
		}
		public void SetParent(Transform p) { this.SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = this.position, scale = this.lossyScale;
			Quaternion rot = this.rotation;
			bool wasActive = this.go.activeInHierarchy;
			if (this.parentT != null) { this.parentT.children.Remove(this); }
			this.parentT = p;
			if (p != null) { p.children.Add(this); }
			if (worldPositionStays)
			{
				this.position = pos;
				this.rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				this.localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool nowActive = this.go.activeInHierarchy;
			if (wasActive && !nowActive) { Engine.Deactivate(this.go, true); }
			else if (!wasActive && nowActive) { Engine.Activate(this.go); }
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.parentT != null) { t = t.parentT; } return t; } }
		public int childCount { get { return this.children.Count; } }
		public Transform GetChild(int i) { return this.children[i]; }
		public IEnumerator GetEnumerator() { return this.children.ToList().GetEnumerator(); }
		public Transform Find(string n)
		{
			if (n.Contains("/"))
			{
				Transform t = this;
				foreach (string part in n.Split('/')) { t = t?.Find(part); }
				return t;
			}
			return this.children.FirstOrDefault(c => c.go.name == n);
		}
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) { if (t == p) { return true; } } return false; }
		public void DetachChildren() { foreach (Transform c in this.children.ToList()) { c.parent = null; } }
		public int GetSiblingIndex() { return this.parentT == null ? 0 : this.parentT.children.IndexOf(this); }

		public Vector3 position
		{
			get { return this.parentT == null ? this.localPosition : this.parentT.TransformPoint(this.localPosition); }
			set { this.localPosition = this.parentT == null ? value : this.parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return this.parentT == null ? this.localRotation : this.parentT.rotation * this.localRotation; }
			set { this.localRotation = this.parentT == null ? value : Quaternion.Inverse(this.parentT.rotation) * value; }
		}
		public Vector3 lossyScale
		{
			get { return this.parentT == null ? this.localScale : Vector3.Scale(this.parentT.lossyScale, this.localScale); }
		}
		public Vector3 eulerAngles { get { return this.rotation.eulerAngles; } set { this.rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return this.localRotation.eulerAngles; } set { this.localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return this.rotation * Vector3.forward; } set { this.rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return this.rotation * Vector3.right; } set { this.rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return this.rotation * Vector3.up; } set { this.rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = this.localPosition + this.localRotation * Vector3.Scale(this.localScale, p);
			return this.parentT == null ? local : this.parentT.TransformPoint(local);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return this.TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = this.parentT == null ? p : this.parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(this.localRotation) * (local - this.localPosition);
			return new Vector3(Div(v.x, this.localScale.x), Div(v.y, this.localScale.y), Div(v.z, this.localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return this.rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(this.rotation) * d; }
		public Vector3 TransformVector(Vector3 v) { return this.rotation * Vector3.Scale(this.lossyScale, v); }

		public void Translate(Vector3 t) { this.Translate(t, Space.Self); }
		public void Translate(Vector3 t, Space space) { this.position += space == Space.World ? t : this.TransformDirection(t); }
		public void Translate(float x, float y, float z) { this.Translate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 euler) { this.Rotate(euler, Space.Self); }
		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) { this.localRotation = this.localRotation * q; }
			else { this.rotation = q * this.rotation; }
		}
		public void Rotate(float x, float y, float z) { this.Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space space) { this.Rotate(new Vector3(x, y, z), space); }
		public void Rotate(Vector3 axis, float angle) { this.Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space space)
		{
			if (space == Space.Self) { this.localRotation = this.localRotation * Quaternion.AngleAxis(angle, axis); }
			else { this.rotation = Quaternion.AngleAxis(angle, axis) * this.rotation; }
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			this.position = point + q * (this.position - point);
			this.rotation = q * this.rotation;
		}
		public void LookAt(Transform target) { this.LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { this.LookAt(target.position, worldUp); }
		public void LookAt(Vector3 point) { this.LookAt(point, Vector3.up); }
		public void LookAt(Vector3 point, Vector3 worldUp)
		{
			Vector3 d = point - this.position;
			if (d.sqrMagnitude > 0f) { this.rotation = Quaternion.LookRotation(d, worldUp); }
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}

	public static class Time
	{
		internal static bool inFixed;
		/// <summary>
		/// Every frame lasts this fixed 0.02 s of unscaled time, whatever
		/// Application.targetFrameRate holds; in Unity the frame time is the measured length of
		/// each frame.
		/// </summary>
		internal static float frameTime = 0.02f;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// Inside FixedUpdate this still gives the frame's time; Unity gives Time.fixedTime there.
		/// </summary>
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameTime * timeScale; } }
		public static float unscaledDeltaTime { get { return frameTime; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get { return time - Engine.levelLoadTime; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		/// <summary>
		/// Warnings, errors and exceptions go to the same log as plain messages with no log type;
		/// Unity records each entry with its own log type.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void LogException(Exception e) { Log(e); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c, float t) { }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, WindowsPlayer, LinuxPlayer }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// A fixed value, whatever machine runs the stub; Unity reports the platform the player is
		/// running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Both folders lie under the system temp folder, not where Unity keeps a game's data and
		/// saved files.
		/// </summary>
		public static string dataPath = Path.Combine(Path.GetTempPath(), "unity-data");
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
		public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
		public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		/// <summary>
		/// The address is only logged; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Engine.Write("OpenURL: " + url); }
		/// <summary>
		/// The call only logs and sets QuitRequested, which Engine.Run checks before each frame, so
		/// the current frame runs to its end; Unity closes the player and ignores the call in the
		/// editor.
		/// </summary>
		public static void Quit() { Engine.Write("Quit"); Engine.QuitRequested = true; }
	}

	public enum KeyCode
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Space, Escape, Return, LeftShift, RightShift, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Tab, Backspace
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Input as the host sets it: keys held, the frame of each press and release, touches, mouse, tilt.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
		static readonly Dictionary<KeyCode, int> upFrame = new Dictionary<KeyCode, int>();
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int i) { return touches[i]; }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return downFrame.TryGetValue(k, out int f) && f == Time.frameCount; }
		public static bool GetKeyUp(KeyCode k) { return upFrame.TryGetValue(k, out int f) && f == Time.frameCount; }
		/// <summary>
		/// No mouse button ever reads as held or pressed here; Unity reports the real mouse and, by
		/// default, a touch as button 0.
		/// </summary>
		public static bool GetMouseButton(int b) { return false; }
		public static bool GetMouseButtonDown(int b) { return false; }

		/// <summary>The host presses a key now: GetKeyDown is true during the next frame.</summary>
		public static void PressKey(KeyCode k) { held.Add(k); downFrame[k] = Time.frameCount + 1; }
		public static void ReleaseKey(KeyCode k) { held.Remove(k); upFrame[k] = Time.frameCount + 1; }
		internal static void Reset()
		{
			held.Clear(); downFrame.Clear(); upFrame.Clear();
			mousePosition = Vector3.zero; acceleration = Vector3.zero; touches = new Touch[0];
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName, buildIndex = Engine.sceneIndex }; }
		/// <summary>
		/// An index or name with no registered scene sets pendingLoad to null, so nothing loads and
		/// nothing is logged; Unity reports an error for a scene that is not in the build.
		/// </summary>
		public static void LoadScene(int index) { Engine.pendingLoad = Engine.scenes.FirstOrDefault(s => s.index == index); }
		public static void LoadScene(string name) { Engine.pendingLoad = Engine.scenes.FirstOrDefault(s => s.name == name); }
	}
}

namespace UnityEngine
{
	/// <summary>
	/// The player: the world's objects, the frame loop and scene loading. The host registers one
	/// builder per scene, loads scene 0 and runs frames.
	/// </summary>
	public static class Engine
	{
		internal class SceneEntry { public int index; public string name; public Action build; }
		internal class Invocation { public MonoBehaviour target; public string method; public float due; }

		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<SceneEntry> scenes = new List<SceneEntry>();
		internal static readonly List<KeyValuePair<float, Object>> pendingDestroys = new List<KeyValuePair<float, Object>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static SceneEntry pendingLoad;
		internal static string sceneName = "";
		internal static int sceneIndex = -1;
		internal static float levelLoadTime;
		internal static bool building;
		static float fixedAccumulator;
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Where the game's log goes; standard output unless a run sets it.</summary>
		public static Action<string> LogWriter = Console.WriteLine;
		public static readonly List<string> LogLines = new List<string>();
		public static bool QuitRequested;

		internal static IEnumerable<GameObject> AllObjects { get { return objects.Where(o => !o.destroyed && !o.isPrefab).ToList(); } }
		public static IEnumerable<GameObject> Objects { get { return AllObjects; } }

		internal static void Write(string line) { LogLines.Add(line); LogWriter?.Invoke(line); }
		internal static void Register(GameObject go) { objects.Add(go); go.sceneIndex = sceneIndex; }

		public static void RegisterScene(int index, string name, Action build)
		{
			scenes.RemoveAll(s => s.index == index || s.name == name);
			scenes.Add(new SceneEntry { index = index, name = name, build = build });
		}

		/// <summary>Forgets every object, scene, input and time: a fresh player for the next run.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) { go.destroyed = true; foreach (Component c in go.components) { c.destroyed = true; } }
			objects.Clear(); scenes.Clear(); pendingDestroys.Clear(); invokes.Clear(); LogLines.Clear();
			pendingLoad = null; sceneName = ""; sceneIndex = -1; QuitRequested = false; fixedAccumulator = 0f;
			Time.time = 0f; Time.unscaledTime = 0f; Time.frameCount = 0; Time.timeScale = 1f; levelLoadTime = 0f;
			Input.Reset();
		}

		/// <summary>Marks a built object tree as a prefab: out of the scene until instantiated.</summary>
		public static T MakePrefab<T>(T obj) where T : Object
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.isPrefab = true;
			go.keep = true;
			return obj;
		}

		public static void LoadScene(int index) { SceneManagement.SceneManager.LoadScene(index); DoPendingLoad(); }

		static void DoPendingLoad()
		{
			SceneEntry s = pendingLoad;
			pendingLoad = null;
			if (s == null) { return; }
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep && !o.destroyed).ToList()) { DestroyNow(go); }
			invokes.RemoveAll(i => i.target == null);
			sceneName = s.name; sceneIndex = s.index; levelLoadTime = Time.time;
			int before = objects.Count;
			building = true;
			try { s.build(); }
			finally { building = false; }
			List<GameObject> fresh = objects.Skip(before).Where(o => !o.isPrefab && !o.destroyed && o.transform.parent == null).ToList();
			foreach (GameObject go in fresh) { if (go.activeInHierarchy) { Activate(go); } }
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.unscaledTime += Time.frameTime;
			Time.time += Time.deltaTime;
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			// With the fixed frame length equal to fixedDeltaTime, a frame at timeScale 1 runs
			// exactly one FixedUpdate (0.02 >= 0.02 - 1e-6), and at timeScale 0.5 one every second
			// frame; Unity's count follows the real frame length and is capped by its maximum
			// allowed timestep.
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixed = true;
				try
				{
					Broadcast("FixedUpdate");
					PhysicsWorld.Step(Time.fixedDeltaTime);
				}
				finally { Time.inFixed = false; }
			}
			RunStarts();
			Broadcast("Update");
			foreach (Invocation inv in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(inv);
				if (inv.target != null) { Call(inv.target, inv.method, null); }
			}
			// Only enabled behaviours are stepped, so a disabled script's coroutines pause until
			// it is enabled again; Unity keeps running them while the object stays active.
			foreach (MonoBehaviour mb in Behaviours().ToList())
			{
				foreach (Coroutine c in mb.coroutines.ToList()) { Step(c); }
				mb.coroutines.RemoveAll(c => c.done);
			}
			foreach (GameObject go in AllObjects.Where(o => o.activeInHierarchy))
			{
				foreach (Animator a in go.GetComponents<Animator>()) { if (a.enabled) { a.MoveRoot(Time.deltaTime); } }
			}
			Broadcast("LateUpdate");
			// OnGUI is called once a frame with no GUI event; Unity calls it several times a
			// frame, once per GUI event such as layout and repaint.
			Broadcast("OnGUI");
			foreach (KeyValuePair<float, Object> d in pendingDestroys.Where(p => p.Key <= Time.time).ToList())
			{
				pendingDestroys.Remove(d);
				DestroyNow(d.Value);
			}
			DoPendingLoad();
		}

		public static void Run(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) { Frame(); } }

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in objects.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy) { continue; }
				foreach (Component c in go.components.ToList())
				{
					if (c is MonoBehaviour mb && !mb.destroyed && mb.isEnabled && mb.awoken) { yield return mb; }
				}
			}
		}

		static void RunStarts()
		{
			for (int guard = 0; guard < 8; guard++)
			{
				List<MonoBehaviour> pending = Behaviours().Where(b => !b.started).ToList();
				if (pending.Count == 0) { return; }
				foreach (MonoBehaviour mb in pending)
				{
					if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) { continue; }
					mb.started = true;
					object r = Call(mb, "Start", null);
					if (r is IEnumerator e) { mb.StartCoroutine(e); }
				}
			}
		}

		static void Broadcast(string method)
		{
			foreach (MonoBehaviour mb in Behaviours().ToList())
			{
				if (mb.destroyed || !mb.isActiveAndEnabled || !mb.started) { continue; }
				Call(mb, method, null);
			}
		}

		static MethodInfo Find(Type t, string name)
		{
			if (methodCache.TryGetValue((t, name), out MethodInfo m)) { return m; }
			for (Type k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
			{
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			}
			methodCache[(t, name)] = m;
			return m;
		}

		/// <summary>Calls a script's message method by name, if it has one; a thrown exception is logged as Unity does.</summary>
		internal static object Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) { return null; }
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) { return null; }
			try { return m.Invoke(mb, ps.Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { OnScriptException(e.InnerException); return null; }
		}

		/// <summary>What a script's exception does: Unity logs it and goes on; a run may rethrow instead.</summary>
		public static Action<Exception> OnScriptException = e => Write(e.ToString());

		internal static void Awaken(Component c)
		{
			if (c is MonoBehaviour mb && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
				if (mb.isEnabled && !mb.destroyed && mb.go.activeInHierarchy) { Call(mb, "OnEnable", null); }
			}
		}

		internal static void Activate(GameObject root)
		{
			List<GameObject> tree = root.Tree(false).ToList();
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToList())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) { continue; }
					if (!mb.awoken) { Awaken(mb); }
					else if (mb.isEnabled && go.activeInHierarchy) { Call(mb, "OnEnable", null); }
				}
			}
		}

		internal static void Deactivate(GameObject root, bool wasActive)
		{
			if (!wasActive) { return; }
			foreach (GameObject go in root.Tree(false).ToList())
			{
				foreach (Component c in go.components.ToList())
				{
					if (c is MonoBehaviour mb && mb.awoken && mb.isEnabled) { Call(mb, "OnDisable", null); mb.StopAllCoroutines(); }
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) { return; }
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.children.ToList()) { DestroyNow(t.gameObject); }
				bool wasActive = go.activeInHierarchy;
				foreach (Component c in go.components.ToList())
				{
					if (c is MonoBehaviour mb && mb.awoken)
					{
						if (wasActive && mb.isEnabled) { Call(mb, "OnDisable", null); }
						Call(mb, "OnDestroy", null);
					}
					c.destroyed = true;
				}
				if (go.transform.parentT != null) { go.transform.parentT.children.Remove(go.transform); }
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component comp)
			{
				// Destroying a Transform takes its whole GameObject here; Unity refuses to destroy
				// a Transform and logs an error.
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				if (comp is MonoBehaviour mb && mb.awoken)
				{
					if (mb.isActiveAndEnabled) { Call(mb, "OnDisable", null); }
					Call(mb, "OnDestroy", null);
				}
				comp.destroyed = true;
				comp.go.components.Remove(comp);
			}
			else { obj.destroyed = true; }
		}

		internal static void Step(Coroutine c)
		{
			if (c.done) { return; }
			if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			if (c.waitingOn != null && !c.waitingOn.done) { return; }
			if (c.waitUntil >= 0f && Time.time < c.waitUntil) { return; }
			c.waitingOn = null; c.waitUntil = -1f;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { OnScriptException(e); more = false; }
			if (!more) { c.done = true; return; }
			object y = c.routine.Current;
			if (y is WaitForSeconds w) { c.waitUntil = Time.time + w.seconds; }
			else if (y is Coroutine inner) { c.waitingOn = inner; }
			else if (y is IEnumerator nested) { c.waitingOn = c.owner.StartCoroutine(nested); }
		}

		// ---- Instantiate: a deep copy of the object tree, with references inside it pointed at the copies.

		internal static Object Clone(Object original, Transform parent, bool worldStays, bool place = false, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
		{
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			// An object that is neither a GameObject, a component nor a Material comes back as
			// itself, not as a copy; Unity's Instantiate copies it.
			if (srcRoot == null) { return original is Material m ? new Material(m) : original; }
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CloneTree(srcRoot, map);
				copy.name = srcRoot.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
				{
					if (pair.Key is Component src && !(src is Transform)) { CopyFields(src, (Component)pair.Value, map); }
				}
				if (parent != null) { copy.transform.SetParent(parent, worldStays); }
				if (place) { copy.transform.position = position; copy.transform.rotation = rotation; }
			}
			finally { building = wasBuilding; }
			if (!building && copy.activeInHierarchy) { Activate(copy); }
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = src.tag; go.layer = src.layer; go.active = src.active;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (src.transform is RectTransform rs) { RectTransform rd = (RectTransform)go.transform; rd.anchoredPosition = rs.anchoredPosition; rd.sizeDelta = rs.sizeDelta; }
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) { continue; }
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.parentT = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool engineType = src.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engineField = f.DeclaringType.Assembly == typeof(Engine).Assembly;
					if (f.IsNotSerialized) { continue; }
					if (!engineField && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) { continue; }
					if (engineField && (f.Name == "awoken" || f.Name == "started" || f.Name == "coroutines")) { continue; }
					object v = CopyValue(f.GetValue(src), map, engineType || engineField);
					if (v != NotCopied) { f.SetValue(dst, v); }
				}
			}
		}

		static readonly object NotCopied = new object();

		/// <summary>
		/// The copy of one field as Unity serializes it: engine objects inside the tree point at their
		/// copies, arrays and lists are new, the game's [Serializable] classes are copied deeply, and
		/// what Unity does not serialize keeps the value the new component was constructed with.
		/// </summary>
		static object CopyValue(object v, Dictionary<Object, Object> map, bool shallow)
		{
			// A null field stays null; Unity's serializer puts a new instance in a null field of a
			// [Serializable] class type.
			if (v == null) { return null; }
			if (v is ICloneable && v.GetType().Assembly == typeof(Engine).Assembly) { return ((ICloneable)v).Clone(); }
			if (v is Object o) { return map.TryGetValue(o, out Object m) ? m : o; }
			Type t = v.GetType();
			if (v is Delegate) { return shallow ? v : NotCopied; }
			// Any struct is taken as it is; Unity copies only [Serializable] structs and its own
			// value types.
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) { return v; }
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { n.SetValue(CopyValue(a.GetValue(i), map, shallow), i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { n.Add(CopyValue(e, map, shallow)); }
				return n;
			}
			if (shallow) { return v; }
			if (!t.IsSerializable || (t.Namespace ?? "").StartsWith("System")) { return NotCopied; }
			object copy = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				f.SetValue(copy, CopyValue(f.GetValue(v), map, false));
			}
			return copy;
		}
	}
}
