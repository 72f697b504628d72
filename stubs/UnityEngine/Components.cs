// Stand-in for the Unity engine (written from the game's calls, not Unity's source): built-in components and assets.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public float depth;
		public float aspect => Screen.width / (float)Screen.height;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public static Camera main {
			get {
				foreach (Object o in Engine.FindLive(typeof(Camera))) if (((Camera)o).enabled) return (Camera)o;
				return null;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x / Screen.width * 2 - 1) * orthographicSize * aspect, c.y + (s.y / Screen.height * 2 - 1) * orthographicSize, c.z + s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width, ((w.y - c.y) / orthographicSize + 1) / 2 * Screen.height, w.z - c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
		public Vector3 WorldToViewportPoint(Vector3 w) { Vector3 s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
	}

	public class Texture2D : Object {
		public int width, height;
		public Texture2D() : this(100, 100) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object {
		public Texture2D texture = new Texture2D(100, 100);
		public Rect rect = new Rect(0, 0, 100, 100);
		public Vector2 pivot = new Vector2(50, 50);
		public float pixelsPerUnit = 100f;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
			new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture2D mainTexture;
		public Material() { }
		public Material(Material source) { if (source != null) { name = source.name; color = source.color; mainTexture = source.mainTexture; } }
	}

	public class AudioClip : Object {
		public float length = 1f;
		public int samples = 44100, frequency = 44100, channels = 1;
	}

	public class Renderer : Component {
		public Material material;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool enabled = true;
		public Material sharedMaterial { get => material; set => material = value; }
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		internal virtual Vector2 LocalSize => Vector2.one;
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale; Vector2 l = LocalSize;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x * l.x), Math.Abs(s.y * l.y), 0));
			}
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		internal override Vector2 LocalSize => sprite != null ? (Vector2)sprite.bounds.size : Vector2.one;
	}

	public class LineRenderer : Renderer {
		List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };
		public float startWidth = 1f, endWidth = 1f;
		public Color startColor = Color.white, endColor = Color.white;
		public bool useWorldSpace = true;
		public int positionCount { get => positions.Count; set { while (positions.Count < value) positions.Add(Vector3.zero); if (positions.Count > value) positions.RemoveRange(value, positions.Count - value); } }
		public void SetVertexCount(int n) => positionCount = n;
		public void SetPosition(int i, Vector3 p) { if (i >= positions.Count) positionCount = i + 1; positions[i] = p; }
		public Vector3 GetPosition(int i) => positions[i];
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;
		public Bounds bounds {
			get { Vector3 s = transform.lossyScale; return new Bounds(transform.position + (Vector3)offset, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0)); }
		}
		public bool OverlapPoint(Vector2 p) { Bounds b = bounds; return b.Contains(new Vector3(p.x, p.y, b.center.z)); }
	}
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

	public enum ForceMode2D { Force, Impulse }
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1f, drag, angularDrag = 0.05f, mass = 1f, angularVelocity;
		public bool isKinematic, simulated = true, fixedAngle;
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
		public void AddForce(Vector2 force, ForceMode2D mode) => velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
		public void MovePosition(Vector2 p) => position = p;
		internal void Step(float dt) {
			if (!simulated || isKinematic) return;
			velocity += new Vector2(0, -9.81f) * gravityScale * dt;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			transform.position += (Vector3)(velocity * dt);
		}
	}

	public class Animator : Behaviour {
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
		[NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();
		public float speed = 1f;
		public void SetBool(string name, bool v) => bools[name] = v;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		public void SetFloat(string name, float v) => floats[name] = v;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
		public void SetInteger(string name, int v) => ints[name] = v;
		public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
		public void SetTrigger(string name) => bools[name] = true;
		public void ResetTrigger(string name) => bools[name] = false;
		public void Play(string state) { }
	}

	public class Animation : Behaviour {
		public bool playAutomatically = true;
		bool playing;
		public bool isPlaying => playing;
		public bool Play() { playing = true; return true; }
		public bool Play(string name) => Play();
		public void Stop() => playing = false;
	}

	public class ParticleSystem : Component {
		bool playing;
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public bool loop = true, playOnAwake = true;
		public float startSize = 1f, startSpeed = 5f, startLifetime = 5f, duration = 5f;
		public Color startColor = Color.white;
		public bool isPlaying => playing;
		public bool isStopped => !playing;
		public void Play() => playing = true;
		public void Play(bool withChildren) => playing = true;
		public void Stop() => playing = false;
		public void Stop(bool withChildren) => playing = false;
		public void Pause() => playing = false;
		public void Clear() { }
		public void Emit(int count) { }
	}

	public class TextMesh : Component {
		public string text = "";
		public float characterSize = 1f, lineSpacing = 1f;
		public int fontSize;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1f, volume = 1f;
		public bool loop, mute, playOnAwake = true;
		bool playing;
		public bool isPlaying => playing;
		public void Play() => playing = clip != null;
		public void Stop() => playing = false;
		public void Pause() => playing = false;
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}
	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour {
		public float scaleFactor = 1f;
		public RenderMode renderMode;
		public Camera worldCamera;
		public int sortingOrder;
	}
}
