// Stand-in for the Robotlegs eventDispatcher extension package, written from the game's calls.
using System;
using System.Collections.Generic;
using robotlegs.bender.extensions.eventDispatcher.api;

namespace robotlegs.bender.extensions.eventDispatcher.api {
	public interface IEvent {
		Enum type { get; }
	}

	public interface IEventDispatcher {
		void AddEventListener (Enum type, Action listener);
		void AddEventListener (Enum type, Action<IEvent> listener);
		void AddEventListener<T> (Enum type, Action<T> listener) where T : IEvent;
		void RemoveEventListener (Enum type, Action listener);
		void RemoveEventListener (Enum type, Action<IEvent> listener);
		void RemoveEventListener<T> (Enum type, Action<T> listener) where T : IEvent;
		void Dispatch (IEvent evt);
	}
}

namespace robotlegs.bender.extensions.eventDispatcher.impl {
	public class Event : IEvent {
		public Event (Enum type) {
			this.type = type;
		}

		public Enum type { get; private set; }

		public override string ToString () {
			return GetType ().Name + "(" + type + ")";
		}
	}

	/// <summary>
	/// Synchronous dispatcher keyed by boxed enum values (so equal numbers of different enum types differ).
	/// Each dispatch calls the listeners as they stood when it began.
	/// </summary>
	public class EventDispatcher : IEventDispatcher {
		private sealed class Listener {
			public Delegate key;
			public Action<IEvent> call;
		}

		private readonly Dictionary<Enum, List<Listener>> _listeners = new Dictionary<Enum, List<Listener>> ();

		public void AddEventListener (Enum type, Action listener) {
			Add (type, listener, evt => listener ());
		}

		public void AddEventListener (Enum type, Action<IEvent> listener) {
			Add (type, listener, listener);
		}

		public void AddEventListener<T> (Enum type, Action<T> listener) where T : IEvent {
			Add (type, listener, evt => listener ((T)evt));
		}

		public void RemoveEventListener (Enum type, Action listener) {
			Remove (type, listener);
		}

		public void RemoveEventListener (Enum type, Action<IEvent> listener) {
			Remove (type, listener);
		}

		public void RemoveEventListener<T> (Enum type, Action<T> listener) where T : IEvent {
			Remove (type, listener);
		}

		public void Dispatch (IEvent evt) {
			List<Listener> list;
			if (evt == null || evt.type == null || !_listeners.TryGetValue (evt.type, out list))
				return;
			foreach (Listener l in list.ToArray ())
				l.call (evt);
		}

		private void Add (Enum type, Delegate key, Action<IEvent> call) {
			if (type == null || key == null)
				return;
			List<Listener> list;
			if (!_listeners.TryGetValue (type, out list))
				_listeners[type] = list = new List<Listener> ();
			if (list.FindIndex (l => l.key.Equals (key)) < 0)
				list.Add (new Listener { key = key, call = call });
		}

		// Method groups make a new delegate each time, so match by Equals (same target and method).
		private void Remove (Enum type, Delegate key) {
			List<Listener> list;
			if (type != null && key != null && _listeners.TryGetValue (type, out list))
				list.RemoveAll (l => l.key.Equals (key));
		}
	}
}
