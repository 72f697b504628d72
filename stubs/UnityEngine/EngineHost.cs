// Stand-in for the Unity engine (written from the game's calls, not Unity's source): the scene, the frame loop and the host's controls.
//
// EngineHost (stand-in-only API, for the program or tests that drive the game):
//   Reset()                                  clean scene: forgets every object (no messages; old objects read as null), prefabs,
//                                            pending destroys, coroutines, input; Time to 0 with timeScale 1; Screen 720x1280;
//                                            internet reachable; PlayerPrefs reloaded lazily from FTV_PLAYERPREFS as set now.
//   Frame(float seconds = 1/60)              one frame: time advances, queued input becomes current, OnMouseDown for a click,
//                                            physics step, Start pass, Update pass, coroutines,
//                                            end-of-frame destroys; then the input is cleared.
//   Run(float seconds, float step = 1/60)    frames until that much unscaled time has run.
//   CreatePrefab(string name)                an asset GameObject (not in the scene: no messages, no Update, not found).
//   RegisterPrefab(string path, Object a)    Resources.Load returns it for that path.
//   Touch(Vector2 pos, TouchPhase phase)     a touch in the next frame.
//   Click(Vector2 pos)                       mouse button 0 pressed in the next frame (also drives OnMouseDown).
//   PressKey(KeyCode key)                    GetKeyDown/GetKey true in the next frame.
//   ApplicationPause(bool paused)            sends OnApplicationPause now.
//   SetScreenSize(int w, int h), SetInternetReachability(NetworkReachability r).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public static class EngineHost {
		public static void Reset() {
			foreach (GameObject g in Engine.objects) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			Engine.objects.Clear();
			Engine.pendingDestroys.Clear();
			Engine.coroutines.Clear();
			Resources.Clear();
			Input.Reset();
			Time.Reset();
			Screen.width = 720; Screen.height = 1280;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			PlayerPrefs.Forget();
		}
		public static void Frame(float seconds = 1f / 60f) => Engine.Frame(seconds);
		public static void Run(float seconds, float step = 1f / 60f) {
			double done = 0;
			while (done < seconds - 1e-6) { Engine.Frame(step); done += step; }
		}
		public static GameObject CreatePrefab(string name) => new GameObject(name, true);
		public static void RegisterPrefab(string path, Object asset) => Resources.Register(path, asset);
		public static void Touch(Vector2 screenPosition, TouchPhase phase = TouchPhase.Began) => Input.QueueTouch(screenPosition, phase);
		public static void Click(Vector2 screenPosition) => Input.QueueClick(screenPosition);
		public static void PressKey(KeyCode key) => Input.QueueKey(key);
		public static void ApplicationPause(bool paused) {
			foreach (MonoBehaviour mb in Engine.RunningBehaviours()) if (mb.enabled) Engine.Send(mb, "OnApplicationPause", paused);
		}
		public static void SetScreenSize(int w, int h) { Screen.width = w; Screen.height = h; }
		public static void SetInternetReachability(NetworkReachability r) => Application.internetReachability = r;
	}

	internal static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float due)> pendingDestroys = new List<(Object, float)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static bool IsLive(GameObject g) => g != null && !g.destroyed && !g.transform.root.gameObject.isAsset;
		internal static bool IsRunning(GameObject g) => IsLive(g) && g.activeInHierarchy;

		// ---- messages ----
		internal static object Send(MonoBehaviour mb, string name, params object[] args) {
			Type type = mb.GetType();
			var key = (type, name, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo m)) {
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length == args.Length && !mi.IsGenericMethodDefinition) { m = mi; break; }
				methods[key] = m;
			}
			if (m == null) return null;
			try {
				return m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				LogException(e.InnerException ?? e);
			} catch (Exception e) {
				LogException(e);
			}
			return null;
		}
		internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

		// ---- activation ----
		internal static void ChangeRunning(GameObject g, Action change) {
			bool before = IsRunning(g);
			change();
			bool after = IsRunning(g);
			if (before && !after) Deactivate(g);
			else if (!before && after) Activate(g);
		}
		internal static void Activate(GameObject g) {
			if (!IsRunning(g)) return;
			foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
			foreach (Transform ch in g.transform.children.ToArray()) if (ch.gameObject.activeSelf) Activate(ch.gameObject);
		}
		internal static void Wake(MonoBehaviour mb) {
			if (mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
			if (mb.enabled && !mb.onEnabled && !mb.destroyed && IsRunning(mb.gameObject)) { mb.onEnabled = true; Send(mb, "OnEnable"); }
		}
		static void Deactivate(GameObject g) {
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb) {
					mb.StopAllCoroutines();
					if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
				}
			foreach (Transform ch in g.transform.children.ToArray()) Deactivate(ch.gameObject);
		}
		internal static void EnabledChanged(MonoBehaviour mb) {
			if (!mb.awoken || mb.destroyed || !IsRunning(mb.gameObject)) return;
			if (mb.enabled && !mb.onEnabled) { mb.onEnabled = true; Send(mb, "OnEnable"); }
			else if (!mb.enabled && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
		}

		internal static List<MonoBehaviour> RunningBehaviours() {
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (IsRunning(g)) foreach (Component c in g.components) if (c is MonoBehaviour mb) r.Add(mb);
			return r;
		}
		internal static List<Object> FindLive(Type t) {
			List<Object> r = new List<Object>();
			foreach (GameObject g in objects) {
				if (!IsRunning(g)) continue;
				if (t.IsInstanceOfType(g)) r.Add(g);
				foreach (Component c in g.components) if (t.IsInstanceOfType(c)) r.Add(c);
			}
			return r;
		}

		// ---- frame ----
		internal static void Frame(float seconds) {
			Time.Advance(seconds);
			Input.BeginFrame();
			if (Input.GetMouseButtonDown(0)) MouseDown(Input.mousePosition);
			float dt = Time.deltaTime;
			foreach (GameObject g in objects.ToArray()) {
				if (!IsRunning(g)) continue;
				// Physics here is one Rigidbody2D step per frame using that frame's deltaTime,
				// with gravity and drag only: there is no fixed timestep, no collision and no
				// FixedUpdate, OnCollision or OnTrigger message, all of which Unity provides.
				Rigidbody2D rb = g.GetComponent<Rigidbody2D>();
				if (rb != null) rb.Step(dt);
			}
			foreach (MonoBehaviour mb in RunningBehaviours())
				if (!mb.started && mb.awoken && Active(mb)) {
					mb.started = true;
					Send(mb, "Start");
				}
			// Update is the last per-frame message sent; LateUpdate, which Unity sends after the
			// Update pass, is never sent.
			foreach (MonoBehaviour mb in RunningBehaviours()) if (mb.started && Active(mb)) Send(mb, "Update");
			RunCoroutines();
			EndOfFrame();
			Input.EndFrame();
		}
		static bool Active(MonoBehaviour mb) => mb.enabled && !mb.destroyed && IsRunning(mb.gameObject);

		static void MouseDown(Vector3 screen) {
			Camera cam = Camera.main;
			if (cam == null) return;
			Vector3 p = cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0));
			GameObject hit = null;
			foreach (GameObject g in objects) {
				if (!IsRunning(g)) continue;
				foreach (Component c in g.components)
					if (c is Collider2D col && col.enabled) {
						Bounds b = col.bounds;
						// A later collider whose bounds hold the point overwrites an earlier one,
						// so the hit is the last match in scene order and not the nearest collider
						// that Unity's raycast picks, and only the box from Collider2D.bounds is
						// tested, not the collider's shape.
						if (b.Contains(new Vector3(p.x, p.y, b.center.z))) hit = g;
					}
			}
			if (hit != null)
				foreach (Component c in hit.components.ToArray()) if (c is MonoBehaviour mb && Active(mb)) Send(mb, "OnMouseDown");
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine) {
			if (routine == null) throw new NullReferenceException("routine is null");
			if (mb.destroyed || !IsRunning(mb.gameObject)) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { routine = routine, owner = mb };
			mb.coroutines.Add(c);
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) { c.done = true; return; }
			} catch (Exception e) {
				LogException(e);
				c.done = true;
				return;
			}
			object y = c.routine.Current;
			c.yieldFrame = Time.frameCount;
			if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			c.waitFor = y;
		}
		static bool Ready(Coroutine c) {
			if (Time.frameCount <= c.yieldFrame) return false;
			// Only WaitForSeconds delays a coroutine beyond the next frame; any other yielded
			// value, another Coroutine included, resumes on the next frame, whereas Unity waits
			// for a yielded coroutine to finish.
			return !(c.waitFor is WaitForSeconds) || Time.time >= c.resumeAt;
		}
		static void RunCoroutines() {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.owner.destroyed || !IsRunning(c.owner.gameObject)) { c.done = true; continue; }
				if (Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (GameObject g in objects)
				foreach (Component comp in g.components) if (comp is MonoBehaviour mb) mb.coroutines.RemoveAll(c => c.done);
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float t) {
			if (obj == null) return;
			pendingDestroys.Add((obj, t < 0 ? -1 : Time.time + t));
		}
		static void EndOfFrame() {
			for (int round = 0; round < 100; round++) {
				var due = pendingDestroys.FindAll(p => p.due < 0 || Time.time >= p.due);
				if (due.Count == 0) return;
				pendingDestroys.RemoveAll(p => p.due < 0 || Time.time >= p.due);
				foreach (var p in due) DestroyNow(p.obj);
			}
		}
		internal static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is GameObject g) {
				List<GameObject> all = new List<GameObject>();
				Subtree(g.transform, all);
				foreach (GameObject x in all)
					foreach (Component c in x.components.ToArray())
						if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); } }
				foreach (GameObject x in all)
					foreach (Component c in x.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
				g.transform.parent_?.children.Remove(g.transform);
				g.transform.parent_ = null;
				foreach (GameObject x in all) {
					x.destroyed = true;
					foreach (Component c in x.components) c.destroyed = true;
					objects.Remove(x);
				}
			} else if (o is Transform) {
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			} else if (o is Component comp) {
				if (comp is MonoBehaviour mb) {
					mb.StopAllCoroutines();
					if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
					if (mb.awoken) Send(mb, "OnDestroy");
				}
				comp.gameObject?.components.Remove(comp);
				comp.destroyed = true;
			} else o.destroyed = true;
		}
		static void Subtree(Transform t, List<GameObject> into) {
			into.Add(t.gameObject);
			foreach (Transform ch in t.children) Subtree(ch, into);
		}

		// ---- instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) {
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, original.GetType(), map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var pairs = new List<(Component, Component)>();
			GameObject root = CloneTree(src.transform, null, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (var (a, b) in pairs) CopyFields(a, b, a.GetType(), map, 0);
			if (position.HasValue) root.transform.localPosition = position.Value;
			if (rotation.HasValue) root.transform.localRotation = rotation.Value;
			Activate(root);
			return map[original];
		}
		static GameObject CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs) {
			GameObject s = src.gameObject, g = new GameObject(s.name);
			g.SetActiveRaw(s.activeSelf);
			g.hideFlags = s.hideFlags;
			if (src is RectTransform) g.ReplaceTransform(new RectTransform());
			map[s] = g;
			map[src] = g.transform;
			pairs.Add((src, g.transform));
			if (parent != null) { g.transform.parent_ = parent; parent.children.Add(g.transform); }
			foreach (Component c in s.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform ch in src.children) CloneTree(ch, g.transform, map, pairs);
			return g;
		}

		static bool NotSer(FieldInfo f) => (f.Attributes & FieldAttributes.NotSerialized) != 0;
		static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
		// Fields Unity would keep for a user type: public or [SerializeField], not static/const/readonly/[NonSerialized].
		static bool UserField(FieldInfo f) => !f.IsStatic && !f.IsLiteral && !f.IsInitOnly && !NotSer(f)
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType);
		static bool Serializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (IsEngineType(t)) return true;
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || (t.Namespace ?? "").StartsWith("System")) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}
		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth) {
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) {
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (engine ? NotSer(f) : !UserField(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
		}
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth) {
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
			if (v is Array a) {
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth));
				return n;
			}
			if ((t.IsValueType && IsEngineType(t)) || depth > 8 || !Serializable(t)) return v;
			object copy;
			try { copy = Activator.CreateInstance(t, true); } catch (Exception) { copy = RuntimeHelpers.GetUninitializedObject(t); }
			CopyFields(v, copy, t, map, depth + 1);
			return copy;
		}
	}
}
