/*
 * Timer event for starting, pausing, setting the time and signalling completion; when built
 * without a time, time stays 0.
 */
using System;
using robotlegs.bender.extensions.eventDispatcher.impl;

namespace fenlaro.virusgame.events {
	public class TimerEvent : Event {
		public enum Type {
			START,
			PAUSE,
			SET_TIME,
			TIMER_COMPLETE
		}

		public TimerEvent (TimerEvent.Type type, float time) : base(type) {
			this.time = time;
		}

		public TimerEvent (TimerEvent.Type type) : base(type) {
		}

		public float time { get; private set; }
	}
}
