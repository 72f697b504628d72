// Stand-in for the Robotlegs mediatorMap extension package, written from the game's calls.
using System;
using System.Collections.Generic;
using robotlegs.bender.framework.api;
using robotlegs.bender.framework.impl;
using robotlegs.bender.extensions.mediatorMap.api;

namespace robotlegs.bender.extensions.mediatorMap.api {
	public interface IMediator {
		void Initialize ();
		void Destroy ();
	}

	public interface IMediatorMapper {
		IMediatorMapper ToMediator (Type mediatorType);
		IMediatorMapper ToMediator<M> () where M : IMediator;
	}

	public interface IMediatorMap {
		IMediatorMapper Map (Type viewType);
		IMediatorMapper Map<T> ();
	}
}

namespace robotlegs.bender.extensions.mediatorMap.impl {
	/// <summary>
	/// Gives a registered view one new mediator per mapping whose view type (class or interface) it is,
	/// with the view injected as that type; removing the view destroys them.
	/// </summary>
	public class MediatorMap : IMediatorMap {
		private readonly IInjector _injector;
		private readonly List<KeyValuePair<Type, Type>> _mappings = new List<KeyValuePair<Type, Type>> ();
		private readonly Dictionary<object, List<IMediator>> _mediators = new Dictionary<object, List<IMediator>> (ReferenceEqualityComparer.Instance);

		public MediatorMap (IInjector injector) {
			_injector = injector;
		}

		public IMediatorMapper Map (Type viewType) {
			return new Mapper (this, viewType);
		}

		public IMediatorMapper Map<T> () {
			return Map (typeof(T));
		}

		internal void Mediate (object view) {
			if (_mediators.ContainsKey (view))
				return;
			List<IMediator> list = new List<IMediator> ();
			_mediators[view] = list;
			foreach (KeyValuePair<Type, Type> m in _mappings.ToArray ()) {
				if (!m.Key.IsInstanceOfType (view))
					continue;
				Dictionary<Type, object> extra = new Dictionary<Type, object> ();
				extra[m.Key] = view;
				IMediator mediator = (IMediator)Injector.InstantiateWith (_injector, m.Value, extra);
				list.Add (mediator);
				mediator.Initialize ();
			}
		}

		internal void Unmediate (object view) {
			List<IMediator> list;
			if (!_mediators.Remove (view, out list))
				return;
			foreach (IMediator mediator in list)
				mediator.Destroy ();
		}

		private sealed class Mapper : IMediatorMapper {
			private readonly MediatorMap _map;
			private readonly Type _viewType;

			public Mapper (MediatorMap map, Type viewType) {
				_map = map;
				_viewType = viewType;
			}

			/// <summary>
			/// Returns this mapper again, so no guards or hooks can be attached in this stub,
			/// unlike Robotlegs, where ToMediator returns a configurator that offers WithGuards and
			/// WithHooks.
			/// </summary>
			public IMediatorMapper ToMediator (Type mediatorType) {
				KeyValuePair<Type, Type> pair = new KeyValuePair<Type, Type> (_viewType, mediatorType);
				if (!_map._mappings.Contains (pair))
					_map._mappings.Add (pair);
				return this;
			}

			public IMediatorMapper ToMediator<M> () where M : IMediator {
				return ToMediator (typeof(M));
			}
		}
	}
}
