// Stand-in for the Robotlegs framework package (robotlegs.bender.framework.impl context), written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using robotlegs.bender.framework.api;
using robotlegs.bender.extensions.contextview.impl;
using robotlegs.bender.extensions.mediatorMap.api;
using robotlegs.bender.extensions.mediatorMap.impl;

namespace robotlegs.bender.framework.impl {
	/// <summary>
	/// Installs extensions at once (once per type), maps a ContextView at once and runs the other
	/// configs at Initialize, in order. Also finds the context of a view that registers.
	/// </summary>
	public class Context : IContext {
		private static readonly List<Context> _contexts = new List<Context> ();
		private static readonly List<object> _pendingViews = new List<object> ();
		private static readonly Dictionary<object, Context> _viewContexts = new Dictionary<object, Context> (ReferenceEqualityComparer.Instance);

		private readonly Injector _injector = new Injector ();
		private readonly HashSet<Type> _installed = new HashSet<Type> ();
		private readonly List<object> _configs = new List<object> ();
		private bool _initialized;
		private Transform _root;

		public Context () {
			_injector.Map<IContext> ().ToValue (this);
			_injector.Map<IInjector> ().ToValue (_injector);
			_contexts.Add (this);
			liveContext = this;
		}

		/// <summary>The last context created or initialized; used by views that find none above them.</summary>
		public static Context liveContext { get; private set; }

		public IInjector injector {
			get { return _injector; }
		}

		public IContext Install<T> () where T : IExtension, new() {
			if (_installed.Contains (typeof(T)))
				return this;
			return Install (new T ());
		}

		public IContext Install (object extensionInstance) {
			// Marked before Extend, so an extension that installs itself again is a no-op.
			if (!_installed.Add (extensionInstance.GetType ()))
				return this;
			_injector.InjectInto (extensionInstance);
			Debug.Log ("Context: installing " + extensionInstance.GetType ().Name);
			((IExtension)extensionInstance).Extend (this);
			return this;
		}

		public IContext Configure<T> () where T : new() {
			return AddConfig (typeof(T));
		}

		public IContext Configure (object config) {
			ContextView contextView = config as ContextView;
			if (contextView == null)
				return AddConfig (config);
			_injector.Map<ContextView> ().ToValue (contextView);
			_root = contextView.view as Transform;
			if (_root == null && contextView.view is GameObject)
				_root = ((GameObject)contextView.view).transform;
			if (_root == null && contextView.view is Component)
				_root = ((Component)contextView.view).transform;
			return this;
		}

		public void Initialize () {
			if (_initialized)
				return;
			_initialized = true;
			liveContext = this;
			foreach (object config in _configs.ToArray ())
				RunConfig (config);
			_configs.Clear ();
			object[] pending = _pendingViews.ToArray ();
			_pendingViews.Clear ();
			foreach (object view in pending)
				AddView (view);
		}

		/// <summary>
		/// Detain and Release do nothing in this stub, while Robotlegs holds a detained instance
		/// against collection until it is released.
		/// </summary>
		public IContext Detain (object instance) {
			return this;
		}

		public IContext Release (object instance) {
			return this;
		}

		private IContext AddConfig (object config) {
			if (_initialized)
				RunConfig (config);
			else
				_configs.Add (config);
			return this;
		}

		private void RunConfig (object config) {
			System.Type type = config as System.Type;
			if (type != null)
				config = _injector.InstantiateUnmapped (type);
			else
				_injector.InjectInto (config);
			IConfig c = config as IConfig;
			if (c != null)
				c.Configure ();
		}

		/// <summary>Registers a view with the context whose root is among its parents, else the live one.</summary>
		internal static void AddView (object view) {
			if (IsGone (view) || _viewContexts.ContainsKey (view))
				return;
			Context context = Find (view);
			if (context == null || !context._initialized) {
				if (!_pendingViews.Contains (view))
					_pendingViews.Add (view);
				return;
			}
			_viewContexts[view] = context;
			if (context._injector.HasMapping<IMediatorMap> ())
				(context._injector.GetInstance<IMediatorMap> () as MediatorMap)?.Mediate (view);
		}

		internal static void RemoveView (object view) {
			_pendingViews.Remove (view);
			Context context;
			if (_viewContexts.Remove (view, out context) && context._injector.HasMapping<IMediatorMap> ())
				(context._injector.GetInstance<IMediatorMap> () as MediatorMap)?.Unmediate (view);
		}

		private static Context Find (object view) {
			Component component = view as Component;
			if (component != null)
				for (Transform t = component.transform; t != null; t = t.parent)
					foreach (Context c in _contexts)
						if ((object)c._root == t)
							return c;
			return liveContext;
		}

		private static bool IsGone (object view) {
			UnityEngine.Object o = view as UnityEngine.Object;
			return o is not null && o == null;
		}
	}
}
