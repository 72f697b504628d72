/*
 * Event for setting, requesting and answering the game-over ad flag; with the one-argument
 * constructor, show stays false.
 */
using System;
using robotlegs.bender.extensions.eventDispatcher.impl;

namespace fenlaro.virusgame.events {
	public class ShowGameOverAdEvent : Event {

		public enum Type {
			SET_SHOW,
			GET_SHOW,
			GET_SHOW_RESPONSE
		}

		public bool show;

		public ShowGameOverAdEvent (Type type) : base (type) {
		}

		public ShowGameOverAdEvent (Type type, bool show) : base (type) {
			this.show = show;
		}
	}
}
