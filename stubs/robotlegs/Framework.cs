// Stand-in for the Robotlegs framework package (robotlegs.bender.framework), written from the game's calls.
using System;

/// <summary>Marks a public property or field to be filled by the injector.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class InjectAttribute : Attribute {
	public InjectAttribute () {
	}
}

namespace robotlegs.bender.framework.api {
	public interface IExtension {
		void Extend (IContext context);
	}

	public interface IConfig {
		void Configure ();
	}

	public interface IContext {
		IInjector injector { get; }
		IContext Install<T> () where T : IExtension, new();
		IContext Install (object extensionInstance);
		IContext Configure<T> () where T : new();
		IContext Configure (object config);
		void Initialize ();
		IContext Detain (object instance);
		IContext Release (object instance);
	}

	public interface IInjector {
		InjectionMapping Map<T> ();
		bool HasMapping<T> ();
		T GetInstance<T> ();
		T InstantiateUnmapped<T> ();
		object InstantiateUnmapped (Type type);
	}

	/// <summary>How one mapped type is provided: a new instance each time (the default), a singleton or a value.</summary>
	public class InjectionMapping {
		private readonly IInjector _injector;
		private readonly Type _type;
		private Func<object> _provider;

		internal InjectionMapping (IInjector injector, Type type) {
			_injector = injector;
			_type = type;
			ToType (type);
		}

		internal object GetValue () {
			return _provider ();
		}

		public InjectionMapping AsSingleton (bool initializeImmediately = false) {
			return ToSingleton (_type, initializeImmediately);
		}

		public InjectionMapping ToSingleton<C> (bool initializeImmediately = false) {
			return ToSingleton (typeof(C), initializeImmediately);
		}

		public InjectionMapping ToSingleton (Type implementation, bool initializeImmediately = false) {
			object instance = null;
			bool made = false;
			_provider = () => {
				if (!made) {
					instance = _injector.InstantiateUnmapped (implementation);
					made = true;
				}
				return instance;
			};
			if (initializeImmediately)
				_provider ();
			return this;
		}

		public InjectionMapping ToValue (object value) {
			_provider = () => value;
			return this;
		}

		public InjectionMapping ToType (Type implementation) {
			_provider = () => _injector.InstantiateUnmapped (implementation);
			return this;
		}
	}
}
