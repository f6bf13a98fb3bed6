// Engine stand-in (stubs/UnityEngine): objects, game objects and components, as Unity documents them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static void Destroy(Object obj, float t = 0f) {
			if (obj != null)
				EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Clone.Of(original);
		}

		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineLoop.objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found.ToArray();
		}

		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public override bool Equals(object other) {
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool isPrefab;
		// Created by the host between frames: its components wake at the next frame's start, as a loading scene's do.
		internal bool pending;
		internal bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			pending = !EngineLoop.inFrame;
			EngineLoop.Register(this);
			AddComponent(typeof(Transform));
		}

		internal GameObject(string name, bool bare) {
			this.name = name;
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get {
				if (!active || isPrefab || destroyed)
					return false;
				Transform parent = transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (active == value)
				return;
			active = value;
			EngineLoop.Refresh(this);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (require.m_Type0 != null && GetComponent(require.m_Type0) == null)
					AddComponent(require.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			if (!pending && !isPrefab)
				EngineLoop.Refresh(this);
			return c;
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>() {
			return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found) {
			if (!includeInactive && !t.gameObject.activeInHierarchy)
				return;
			found.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t.children.ToArray())
				Collect(child, includeInactive, found);
		}

		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null && t.gameObject.activeInHierarchy)
					return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in EngineLoop.objects.ToArray()) {
				if (!go.activeInHierarchy)
					continue;
				Transform found = go.transform.parent == null ? go.transform.FindPath(name, true) : null;
				if (found != null)
					return found.gameObject;
			}
			return EngineLoop.objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
		}

		/// <summary>
		/// Any tag string is accepted here, and a tag with no match gives null; Unity throws a
		/// UnityException when the tag is not defined in its tag manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			return EngineLoop.objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
		}
	}

	public class Component : Object {
		internal GameObject owner;
		internal bool awoken;

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag) {
			return owner.tag == tag;
		}

		public T GetComponent<T>() {
			return owner.GetComponent<T>();
		}

		public T[] GetComponents<T>() {
			return owner.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>() {
			return owner.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			owner.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component {
		internal bool isEnabled = true;
		// Whether OnEnable was the last of OnEnable/OnDisable to run.
		internal bool live;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (owner != null && !owner.pending)
					EngineLoop.Refresh(owner);
			}
		}

		public bool isActiveAndEnabled {
			get { return isEnabled && owner.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal readonly List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			return EngineLoop.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value = null) {
			IEnumerator routine = Messages.Call(this, methodName, value) as IEnumerator;
			return routine == null ? null : EngineLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) {
			EngineLoop.StopCoroutines(c => c.owner == this && c.methodName == methodName);
		}

		public void StopAllCoroutines() {
			EngineLoop.StopCoroutines(c => c.owner == this);
		}

		public void Invoke(string methodName, float time) {
			invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
		}

		public void CancelInvoke() {
			invokes.Clear();
		}

		public void CancelInvoke(string methodName) {
			invokes.RemoveAll(i => i.Key == methodName);
		}

		public bool IsInvoking(string methodName) {
			return invokes.Any(i => i.Key == methodName);
		}
	}

	// Engine messages found by name on the runtime type, at any access level, the most-derived declaration first.
	internal static class Messages {
		static readonly Dictionary<Tuple<Type, string, bool>, MethodInfo> cache = new Dictionary<Tuple<Type, string, bool>, MethodInfo>();

		internal static MethodInfo Find(Type type, string name, bool withArgument) {
			Tuple<Type, string, bool> key = Tuple.Create(type, name, withArgument);
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType) {
				MethodInfo[] methods = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
				found = methods.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0))
					?? methods.FirstOrDefault(m => m.GetParameters().Length == 0 || m.GetParameters()[0].IsOptional);
			}
			cache[key] = found;
			return found;
		}

		// Calls the message and returns what it returned.
		internal static object Call(Component c, string name, object value = null) {
			MethodInfo method = Find(c.GetType(), name, value != null);
			if (method == null)
				return null;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = parameters.Length == 0 ? new object[0]
				: new[] { value ?? (parameters[0].IsOptional ? parameters[0].DefaultValue : null) };
			try {
				return method.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// An IEnumerator returned by an engine message runs as a coroutine.
		internal static void Run(Component c, string name, object value = null) {
			IEnumerator routine = Call(c, name, value) as IEnumerator;
			if (routine != null && c is MonoBehaviour && !c.destroyed)
				EngineLoop.StartCoroutine((MonoBehaviour)c, routine, null);
		}

		internal static bool Send(GameObject go, string name, object value) {
			bool received = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Find(c.GetType(), name, value != null) != null) {
						received = true;
						Run(c, name, value);
					}
			return received;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		/// <summary>
		/// This stub stores only one required type. Unity's RequireComponent also has constructors
		/// for two or three types, kept in m_Type1 and m_Type2.
		/// </summary>
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) {
			m_Type0 = requiredComponent;
		}
	}
}
