// Stand-in for Unity's Object, GameObject, Component and Behaviour, written for this project from what the
// game's scripts and the example host use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Returns only the name, whereas Unity's ToString adds the type in parentheses after the
		/// name.
		/// </summary>
		public override string ToString() => name;

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);
		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			T clone = (T)Cloner.Clone(original, null, null);
			Cloner.RootOf(clone).transform.SetParent(parent, false);
			return clone;
		}
		public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);

		public static T FindObjectOfType<T>() where T : Object {
			foreach (T c in Engine.Components<T>()) if (!(c is Component k) || k.gameObject.activeInHierarchy) return c;
			return null;
		}

		public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj, 0); }
		public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks the root of the hierarchy even when called on a child object, whereas Unity
			// applies DontDestroyOnLoad only to root objects and warns for a child.
			if (go != null) go.transform.root.gameObject.persistent = true;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool persistent;
		internal bool activeSelfFlag = true;
		internal readonly int order;
		/// <summary>
		/// Any string is accepted as a tag, whereas Unity throws when a tag is set that is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// No range check here, whereas Unity accepts only layers 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer;
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject() : this((Transform)null, "New Game Object") { }
		public GameObject(string name, params Type[] types) : this((Transform)null, name) {
			foreach (Type t in types) AddComponent(t);
		}
		internal GameObject(Transform transformComponent, string name) {
			this.name = name;
			order = Engine.Register(this);
			transform = transformComponent ?? new Transform();
			transform.gameObject = this;
			components.Add(transform);
		}

		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			if (value == activeSelfFlag) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (activeInHierarchy != was) Engine.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		/// <summary>
		/// Every Component type is created as asked, so a second Transform can be added here,
		/// whereas Unity refuses a second Transform with an error.
		/// </summary>
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

		public T GetComponentInChildren<T>() => (T)(object)FindInChildren(typeof(T), false).FirstOrDefault();
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)FindInChildren(typeof(T), includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => FindInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		internal IEnumerable<Component> FindInChildren(Type type, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			foreach (Transform child in transform.children.ToArray())
				foreach (Component c in child.gameObject.FindInChildren(type, includeInactive)) yield return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Engine.Print($"error SendMessage {methodName} has no receiver!");
		}

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy && o.name == parts[0])) {
					Transform t = root.transform;
					for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
		/// <summary>
		/// An unknown tag just gives an empty array here, whereas Unity throws for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component : Object {
		internal bool awoken, started, onEnabled;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		/// <summary>Whether the engine sends lifecycle calls (a Behaviour only while enabled).</summary>
		internal virtual bool IsEnabled => true;
	}

	public class Behaviour : Component {
		bool enabledFlag = true;
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (value == enabledFlag) return;
				enabledFlag = value;
				if (awoken && gameObject.activeInHierarchy) {
					if (value) Engine.CallEnable(this); else Engine.CallDisable(this);
				}
			}
		}
		internal override bool IsEnabled => enabledFlag;
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	/// <summary>
	/// The min and max arguments are dropped, whereas Unity keeps them in the attribute's public
	/// min and max fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type m_Type0, m_Type1;
		public RequireComponent(Type type) { m_Type0 = type; }
		public RequireComponent(Type type, Type type2) { m_Type0 = type; m_Type1 = type2; }
	}
}
