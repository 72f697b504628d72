// Stand-in for the Robotlegs framework package (robotlegs.bender.framework.impl injector), written from the game's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using robotlegs.bender.framework.api;

namespace robotlegs.bender.framework.impl {
	/// <summary>Fills [Inject] properties and fields from type mappings.</summary>
	public class Injector : IInjector {
		private const BindingFlags MEMBERS = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

		private readonly Dictionary<Type, InjectionMapping> _mappings = new Dictionary<Type, InjectionMapping> ();

		public InjectionMapping Map<T> () {
			return Map (typeof(T));
		}

		public InjectionMapping Map (Type type) {
			// Replaces any mapping already held for the type with a fresh one, unlike Robotlegs'
			// injector, which returns the existing mapping.
			InjectionMapping mapping = new InjectionMapping (this, type);
			_mappings[type] = mapping;
			return mapping;
		}

		public bool HasMapping<T> () {
			return HasMapping (typeof(T));
		}

		public bool HasMapping (Type type) {
			return _mappings.ContainsKey (type);
		}

		public T GetInstance<T> () {
			return (T)GetInstance (typeof(T));
		}

		public object GetInstance (Type type) {
			InjectionMapping mapping;
			if (!_mappings.TryGetValue (type, out mapping))
				throw new InvalidOperationException ("Injector has no mapping for " + type.FullName);
			return mapping.GetValue ();
		}

		public T InstantiateUnmapped<T> () {
			return (T)InstantiateUnmapped (typeof(T));
		}

		/// <summary>Uses the parameterless constructor if there is one, else the one with most parameters.</summary>
		public object InstantiateUnmapped (Type type) {
			ConstructorInfo best = type.GetConstructor (Type.EmptyTypes);
			if (best == null)
				foreach (ConstructorInfo c in type.GetConstructors ())
					if (best == null || c.GetParameters ().Length > best.GetParameters ().Length)
						best = c;
			object instance;
			if (best == null) {
				instance = Activator.CreateInstance (type, true);
			} else {
				ParameterInfo[] ps = best.GetParameters ();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
					args[i] = GetInstance (ps[i].ParameterType);
				instance = best.Invoke (args);
			}
			InjectInto (instance);
			return instance;
		}

		/// <summary>
		/// Fills only [Inject] properties and fields and then calls no [PostConstruct] methods,
		/// unlike Robotlegs' injector, which runs them after injection.
		/// </summary>
		public void InjectInto (object target) {
			for (Type t = target.GetType (); t != null && t != typeof(object); t = t.BaseType) {
				foreach (PropertyInfo p in t.GetProperties (MEMBERS))
					if (p.CanWrite && p.GetIndexParameters ().Length == 0 && p.IsDefined (typeof(InjectAttribute), true))
						p.SetValue (target, GetInstance (p.PropertyType));
				foreach (FieldInfo f in t.GetFields (MEMBERS))
					if (f.IsDefined (typeof(InjectAttribute), true))
						f.SetValue (target, GetInstance (f.FieldType));
			}
		}

		/// <summary>Creates a type with some extra values mapped only while it is built and injected.</summary>
		internal object InstantiateWith (Type type, IDictionary<Type, object> extra) {
			Dictionary<Type, InjectionMapping> saved = new Dictionary<Type, InjectionMapping> ();
			foreach (KeyValuePair<Type, object> pair in extra) {
				InjectionMapping old;
				saved[pair.Key] = _mappings.TryGetValue (pair.Key, out old) ? old : null;
				Map (pair.Key).ToValue (pair.Value);
			}
			try {
				return InstantiateUnmapped (type);
			} finally {
				foreach (KeyValuePair<Type, InjectionMapping> pair in saved) {
					if (pair.Value == null)
						_mappings.Remove (pair.Key);
					else
						_mappings[pair.Key] = pair.Value;
				}
			}
		}

		internal static object InstantiateWith (IInjector injector, Type type, IDictionary<Type, object> extra) {
			Injector own = injector as Injector;
			if (own == null)
				throw new InvalidOperationException ("Only the stand-in Injector can inject temporary values");
			return own.InstantiateWith (type, extra);
		}
	}
}
