// Stand-in for the Unity engine (written from the game's calls, not Unity's source): built-in components and assets.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public float aspect => Screen.width / (float)Screen.height;
		public static Camera main {
			get {
				// Returns the first enabled camera in scene order, while Unity's Camera.main looks
				// for an enabled camera tagged MainCamera.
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
	}

	public class Texture2D : Object {
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object {
		public Rect rect = new Rect(0, 0, 100, 100);
		public float pixelsPerUnit = 100f;
		/// <summary>
		/// The texture and pivot are ignored, so bounds is always centred on the sprite's origin;
		/// in Unity the pivot shifts the centre of Sprite.bounds.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
			new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit };
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
	}

	public class Material : Object {
	}

	public class AudioClip : Object {
	}

	public class Renderer : Component {
		public Material material;
		public int sortingOrder;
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
		internal override Vector2 LocalSize => sprite != null ? (Vector2)sprite.bounds.size : Vector2.one;
	}

	public class LineRenderer : Renderer {
		List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };
		public float startWidth = 1f;
		public int positionCount { get => positions.Count; set { while (positions.Count < value) positions.Add(Vector3.zero); if (positions.Count > value) positions.RemoveRange(value, positions.Count - value); } }
		public void SetPosition(int i, Vector3 p) { if (i >= positions.Count) positionCount = i + 1; positions[i] = p; }
		public Vector3 GetPosition(int i) => positions[i];
		public void SetWidth(float start, float end) { startWidth = start; }
		public void SetColors(Color start, Color end) { }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;
		public Bounds bounds {
			get { Vector3 s = transform.lossyScale; return new Bounds(transform.position + (Vector3)offset, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0)); }
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1f, drag, mass = 1f;
		public bool isKinematic, simulated = true;
		public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
		internal void Step(float dt) {
			if (!simulated || isKinematic) return;
			velocity += new Vector2(0, -9.81f) * gravityScale * dt;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			transform.position += (Vector3)(velocity * dt);
		}
	}

	public class Animator : Behaviour {
		public void SetBool(string name, bool v) { }
	}

	public class Animation : Behaviour {
		public bool Play() { return true; }
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public void Play() { }
	}

	public class TextMesh : Component {
		public string text = "";
		public float characterSize = 1f, lineSpacing = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		bool playing;
		public bool isPlaying => playing;
		/// <summary>
		/// isPlaying stays true until Stop, even for a clip that does not loop, whereas Unity
		/// clears it once such a clip ends.
		/// </summary>
		public void Play() => playing = clip != null;
		public void Stop() => playing = false;
		public void PlayOneShot(AudioClip c) { }
	}

	public class Canvas : Behaviour {
		public float scaleFactor = 1f;
	}
}
