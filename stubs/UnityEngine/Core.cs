// Stand-in for the Unity engine (written from the game's calls, not Unity's source): objects, game objects, components, transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object {
		[NonSerialized] internal bool destroyed;
		string _name = "";
		public virtual string name { get => _name; set => _name = value ?? ""; }
		public HideFlags hideFlags;

		public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
		public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, -1);
		public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);
		public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj) { }
		public static T FindObjectOfType<T>() where T : Object {
			foreach (Object o in Engine.FindLive(typeof(T))) return (T)o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindLive(typeof(T)).ConvertAll(o => (T)o).ToArray();
		public static Object FindObjectOfType(Type t) { foreach (Object o in Engine.FindLive(t)) return o; return null; }

		static bool IsNull(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => ReferenceEquals(this, o) || (o is null && destroyed);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
	}

	public sealed class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool isAsset;
		bool _active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}
		public GameObject(string name, params Type[] types) : this(name) { foreach (Type t in types) AddComponent(t); }
		internal GameObject(string name, bool asset) : this(name) { isAsset = asset; }

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => _active;
		internal void SetActiveRaw(bool v) { _active = v; }
		public bool activeInHierarchy {
			get { for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject._active) return false; return true; }
		}
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public void SetActive(bool value) {
			if (_active == value) return;
			Engine.ChangeRunning(this, () => _active = value);
		}
		public bool CompareTag(string t) => tag == t;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			if (destroyed) return null;
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), false))
					foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
						if (req != null && GetComponent(req) == null) AddComponent(req);
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (type.IsInstanceOfType(transform)) return transform;
				return ReplaceTransform((Transform)Activator.CreateInstance(type, true));
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && Engine.IsRunning(this)) Engine.Wake(mb);
			return c;
		}
		internal Transform ReplaceTransform(Transform nt) {
			Transform old = transform;
			nt.gameObject = this;
			nt.localPosition = old.localPosition; nt.localRotation = old.localRotation; nt.localScale = old.localScale;
			nt.parent_ = old.parent_;
			if (old.parent_ != null) old.parent_.children[old.parent_.children.IndexOf(old)] = nt;
			nt.children = old.children;
			foreach (Transform ch in nt.children) ch.parent_ = nt;
			old.children = new List<Transform>(); old.parent_ = null; old.destroyed = true;
			components[0] = nt;
			return nt;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() {
			List<T> r = new List<T>();
			foreach (Component c in components) if (c is T t) r.Add(t);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) {
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> r = new List<T>();
			Collect(transform, includeInactive, r);
			return r.ToArray();
		}
		static void Collect<T>(Transform t, bool inactive, List<T> r) {
			if (!inactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components) if (c is T x) r.Add(x);
			foreach (Transform ch in t.children) Collect(ch, inactive, r);
		}
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default;
		}
		public static GameObject Find(string name) {
			foreach (GameObject g in Engine.objects) if (g.name == name && Engine.IsRunning(g)) return g;
			return null;
		}
		public void SendMessage(string method) { foreach (Component c in components.ToArray()) if (c is MonoBehaviour mb) Engine.Send(mb, method); }
	}

	public class Component : Object {
		[NonSerialized] internal GameObject gameObject_;
		public GameObject gameObject { get => gameObject_; internal set => gameObject_ = value; }
		public Transform transform => gameObject_?.transform;
		public Renderer renderer => GetComponent<Renderer>();
		public override string name { get => gameObject_ != null ? gameObject_.name : base.name; set { if (gameObject_ != null) gameObject_.name = value; else base.name = value; } }
		public string tag { get => gameObject_.tag; set => gameObject_.tag = value; }
		public bool CompareTag(string t) => gameObject_.tag == t;
		public T GetComponent<T>() => gameObject_.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject_.GetComponent(type);
		public T[] GetComponents<T>() => gameObject_.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject_.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject_.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObject_.GetComponentInParent<T>();
		public void SendMessage(string method) => gameObject_.SendMessage(method);
	}

	public class Behaviour : Component {
		bool _enabled = true;
		public bool enabled {
			get => _enabled;
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
			}
		}
		public bool isActiveAndEnabled => _enabled && gameObject_ != null && gameObject_.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started, onEnabled;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines) if (c.routine == routine) c.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; coroutines.Clear(); }
		public static void print(object message) => Debug.Log(message);
	}

	// Simplification: rotation is stored (and composed with the parent's) but not applied to positions.
	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] internal Transform parent_;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			get => parent_ == null ? localPosition : parent_.position + Vector3.Scale(parent_.lossyScale, localPosition);
			set {
				if (parent_ == null) { localPosition = value; return; }
				Vector3 s = parent_.lossyScale, d = value - parent_.position;
				localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);
		public Quaternion rotation {
			get => parent_ == null ? localRotation : parent_.rotation * localRotation;
			set => localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * Vector3.forward;
		public Transform parent { get => parent_; set => SetParent(value, true); }
		public Transform root { get { Transform t = this; while (t.parent_ != null) t = t.parent_; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == parent_) return;
			for (Transform t = p; t != null; t = t.parent_) if (t == this) return;
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			Engine.ChangeRunning(gameObject, () => {
				parent_?.children.Remove(this);
				parent_ = p;
				p?.children.Add(this);
			});
			if (worldPositionStays) {
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null); }
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform found = null;
				foreach (Transform c in t.children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parent_) if (t == p) return true; return false; }
		public int GetSiblingIndex() => parent_ == null ? 0 : parent_.children.IndexOf(this);
		public void SetAsLastSibling() { if (parent_ != null) { parent_.children.Remove(this); parent_.children.Add(this); } }
		public void SetAsFirstSibling() { if (parent_ != null) { parent_.children.Remove(this); parent_.children.Insert(0, this); } }
		public void Translate(Vector3 d) => position += d;
		public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
		public void Rotate(Vector3 e) => Rotate(e.x, e.y, e.z);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
	}

	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal object waitFor;
		internal int yieldFrame;
		internal float resumeAt;
		internal Coroutine() { }
	}
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t0) { m_Type0 = t0; }
		public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
		public RequireComponent(Type t0, Type t1, Type t2) { m_Type0 = t0; m_Type1 = t1; m_Type2 = t2; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }
}
