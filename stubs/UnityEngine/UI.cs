// Stand-in for the Unity engine (written from the game's calls, not Unity's source): UI and events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent {
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) { if (a != null) listeners.Add(a); }
		public void RemoveListener(UnityAction a) { int i = listeners.LastIndexOf(a); if (i >= 0) listeners.RemoveAt(i); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI {
	/// <summary>
	/// Holds only a colour and draws nothing, unlike Unity's Graphic, which renders through a
	/// CanvasRenderer.
	/// </summary>
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}
	public class MaskableGraphic : Graphic { }
	public class Text : MaskableGraphic {
		public string text = "";
		public int fontSize = 14;
	}
	public class Image : MaskableGraphic {
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour { }
	public class Button : Selectable {
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class CanvasScaler : MonoBehaviour {
		public Vector2 referenceResolution = new Vector2(800, 600);
	}
}
