// Stand-in for the Robotlegs mvcs bundle and contextview extension packages, written from the game's calls.
using robotlegs.bender.framework.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.eventDispatcher.impl;
using robotlegs.bender.extensions.eventCommandMap.api;
using robotlegs.bender.extensions.eventCommandMap.impl;
using robotlegs.bender.extensions.mediatorMap.api;
using robotlegs.bender.extensions.mediatorMap.impl;

namespace robotlegs.bender.bundles.mvcs {
	/// <summary>Maps the shared dispatcher, the event command map and the mediator map.</summary>
	public class MVCSBundle : IExtension {
		public void Extend (IContext context) {
			IInjector injector = context.injector;
			EventDispatcher dispatcher = new EventDispatcher ();
			injector.Map<IEventDispatcher> ().ToValue (dispatcher);
			injector.Map<IEventCommandMap> ().ToValue (new EventCommandMap (injector, dispatcher));
			injector.Map<IMediatorMap> ().ToValue (new MediatorMap (injector));
		}
	}
}

namespace robotlegs.bender.extensions.contextview.impl {
	/// <summary>Wraps the context's root view (a UnityEngine.Transform in the game).</summary>
	public class ContextView {
		public ContextView (object view) {
			this.view = view;
		}

		public object view { get; private set; }
	}
}
