// Stand-in for the StrangeIoC mediation package (strange.extensions.mediation.impl), written from the game's calls.
using UnityEngine;
using robotlegs.bender.framework.impl;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.eventDispatcher.impl;

namespace strange.extensions.mediation.impl {
	public interface IEventView {
		IEventDispatcher dispatcher { get; set; }
	}

	/// <summary>
	/// A view with its own dispatcher. Start registers it with its context (its mediators are made
	/// there); OnDestroy removes it (its mediators are destroyed).
	/// </summary>
	public class EventView : MonoBehaviour, IEventView {
		public IEventDispatcher dispatcher { get; set; } = new EventDispatcher ();

		protected virtual void Start () {
			Context.AddView (this);
		}

		protected virtual void OnDestroy () {
			Context.RemoveView (this);
		}
	}
}
