// Stand-in for the Unity engine (written from the game's calls, not Unity's source): UI and events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public class UnityEvent {
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) { if (a != null) listeners.Add(a); }
		public void RemoveListener(UnityAction a) { int i = listeners.LastIndexOf(a); if (i >= 0) listeners.RemoveAt(i); }
		public void RemoveAllListeners() => listeners.Clear();
		public int listenerCount => listeners.Count;
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
	[Serializable]
	public class UnityEvent<T0> {
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) { if (a != null) listeners.Add(a); }
		public void RemoveListener(UnityAction<T0> a) { int i = listeners.LastIndexOf(a); if (i >= 0) listeners.RemoveAt(i); }
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke(T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg); }
	}
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
		public Material material;
		public bool raycastTarget = true;
		public RectTransform rectTransform => transform as RectTransform;
	}
	public class MaskableGraphic : Graphic { }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class Text : MaskableGraphic {
		public string text = "";
		public int fontSize = 14;
		public TextAnchor alignment;
		public bool resizeTextForBestFit;
	}
	public class Image : MaskableGraphic {
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public Type type;
		public float fillAmount = 1f;
		public bool preserveAspect;
	}
	public class RawImage : MaskableGraphic { public Texture2D texture; }

	public class Selectable : MonoBehaviour { public bool interactable = true; }
	public class Button : Selectable {
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
	public class Toggle : Selectable {
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		bool _isOn;
		public ToggleEvent onValueChanged = new ToggleEvent();
		public bool isOn { get => _isOn; set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); } }
	}
	public class Mask : MonoBehaviour { public bool showMaskGraphic = true; }

	public class CanvasScaler : MonoBehaviour {
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public ScaleMode uiScaleMode;
		public Vector2 referenceResolution = new Vector2(800, 600);
		public float matchWidthOrHeight;
		public float scaleFactor = 1f;
	}
}
