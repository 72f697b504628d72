// Stand-in for the Robotlegs commandCenter and eventCommandMap extension packages, written from the game's calls.
using System;
using System.Collections.Generic;
using robotlegs.bender.framework.api;
using robotlegs.bender.framework.impl;
using robotlegs.bender.extensions.commandCenter.api;
using robotlegs.bender.extensions.commandCenter.impl;
using robotlegs.bender.extensions.eventCommandMap.api;
using robotlegs.bender.extensions.eventDispatcher.api;

namespace robotlegs.bender.extensions.commandCenter.api {
	public interface ICommand {
		void Execute ();
	}
}

namespace robotlegs.bender.extensions.commandCenter.impl {
	/// <summary>Shared by the command map and the page controller: build a command with the event injected, then run it.</summary>
	internal static class CommandRunner {
		internal static void Run (IInjector injector, Type commandType, IEvent evt) {
			Dictionary<Type, object> extra = new Dictionary<Type, object> ();
			extra[typeof(IEvent)] = evt;
			for (Type t = evt.GetType (); t != null && t != typeof(object); t = t.BaseType)
				extra[t] = evt;
			ICommand command = (ICommand)Injector.InstantiateWith (injector, commandType, extra);
			command.Execute ();
		}
	}
}

namespace robotlegs.bender.extensions.eventCommandMap.api {
	public interface IEventCommandMapper {
		IEventCommandMapper ToCommand<T> () where T : ICommand;
	}

	public interface IEventCommandMap {
		IEventCommandMapper Map (Enum type);
	}
}

namespace robotlegs.bender.extensions.eventCommandMap.impl {
	/// <summary>Runs a new command for each dispatch of a mapped event type on the shared dispatcher.</summary>
	public class EventCommandMap : IEventCommandMap {
		private readonly IInjector _injector;
		private readonly IEventDispatcher _dispatcher;
		private readonly Dictionary<Enum, List<Type>> _commands = new Dictionary<Enum, List<Type>> ();

		public EventCommandMap (IInjector injector, IEventDispatcher dispatcher) {
			_injector = injector;
			_dispatcher = dispatcher;
		}

		public IEventCommandMapper Map (Enum type) {
			return new Mapper (this, type);
		}

		private void Add (Enum type, Type commandType) {
			List<Type> list;
			if (!_commands.TryGetValue (type, out list)) {
				_commands[type] = list = new List<Type> ();
				_dispatcher.AddEventListener (type, (Action<IEvent>)OnEvent);
			}
			if (!list.Contains (commandType))
				list.Add (commandType);
		}

		private void OnEvent (IEvent evt) {
			List<Type> list;
			if (_commands.TryGetValue (evt.type, out list))
				foreach (Type commandType in list.ToArray ())
					CommandRunner.Run (_injector, commandType, evt);
		}

		private sealed class Mapper : IEventCommandMapper {
			private readonly EventCommandMap _map;
			private readonly Enum _type;

			public Mapper (EventCommandMap map, Enum type) {
				_map = map;
				_type = type;
			}

			/// <summary>
			/// In this stub ToCommand gives back the mapper itself, so no guards, hooks or
			/// once-only setting can follow. In Robotlegs, ToCommand returns a configurator that
			/// offers those.
			/// </summary>
			public IEventCommandMapper ToCommand<T> () where T : ICommand {
				return ToCommand (typeof(T));
			}

			public IEventCommandMapper ToCommand (Type commandType) {
				_map.Add (_type, commandType);
				return this;
			}
		}
	}
}
