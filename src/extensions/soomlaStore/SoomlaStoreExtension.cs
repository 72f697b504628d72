using robotlegs.bender.framework.api;

using Soomla;
using Soomla.Store;

using UnityEngine;

using fenlaro.extensions.soomlaCore;

namespace fenlaro.extensions.soomlaStore
{
		public class SoomlaStoreExtension : IExtension
		{


				public SoomlaStoreExtension ()
				{
				}

				public void Extend (IContext context)
				{
						// Core goes in first, so its CoreEvents object exists before the store's.
						context.Install<SoomlaCoreExtension> ();


						// StoreEvents must be instantiated in order to start to receive events from the native Soomla code!
						GameObject StoreEventsObject = new GameObject ("StoreEvents");
						// Only hidden from the hierarchy view. The object still lives in the
						// scene.
						StoreEventsObject.hideFlags = HideFlags.HideInHierarchy;
						StoreEventsObject.AddComponent<StoreEvents> ();
				}
		}
}
