// Stand-in for the Unity engine (written from the game's calls, not Unity's source): objects, game objects, components, transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum HideFlags { HideInHierarchy = 1 }

	public class Object {
		[NonSerialized] internal bool destroyed;
		string _name = "";
		public virtual string name { get => _name; set => _name = value ?? ""; }
		public HideFlags hideFlags;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
		public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, -1);
		public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);
		public static T FindObjectOfType<T>() where T : Object {
			foreach (Object o in Engine.FindLive(typeof(T))) return (T)o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindLive(typeof(T)).ConvertAll(o => (T)o).ToArray();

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

		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}
		internal GameObject(string name, bool asset) : this(name) { isAsset = asset; }

		public Transform transform => (Transform)components[0];
		public bool activeSelf => _active;
		internal void SetActiveRaw(bool v) { _active = v; }
		public bool activeInHierarchy {
			get { for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject._active) return false; return true; }
		}
		public void SetActive(bool value) {
			if (_active == value) return;
			Engine.ChangeRunning(this, () => _active = value);
		}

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
		public static GameObject Find(string name) {
			foreach (GameObject g in Engine.objects) if (g.name == name && Engine.IsRunning(g)) return g;
			return null;
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject gameObject_;
		public GameObject gameObject { get => gameObject_; internal set => gameObject_ = value; }
		public Transform transform => gameObject_?.transform;
		public Renderer renderer => GetComponent<Renderer>();
		public override string name { get => gameObject_ != null ? gameObject_.name : base.name; set { if (gameObject_ != null) gameObject_.name = value; else base.name = value; } }
		public T GetComponent<T>() => gameObject_.GetComponent<T>();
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
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started, onEnabled;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; coroutines.Clear(); }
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
		/// <summary>
		/// Only direct children are matched, by exact name, while Unity's FindChild also takes a
		/// path such as a/b to reach deeper children.
		/// </summary>
		public Transform FindChild(string name) {
			foreach (Transform c in children) if (c.name == name) return c;
			return null;
		}
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// The anchored position is just the local position here, with no regard to anchorMin,
		/// anchorMax or a pivot, unlike Unity, which measures it from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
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

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t0) { m_Type0 = t0; }
		public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
