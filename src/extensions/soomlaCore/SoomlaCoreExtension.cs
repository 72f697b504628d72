/*
 * Creates a GameObject carrying Soomla's CoreEvents component when the context is extended;
 * HideInHierarchy keeps it out of the editor's hierarchy view.
 */
using robotlegs.bender.framework.api;

using Soomla;

using UnityEngine;

namespace fenlaro.extensions.soomlaCore
{
		public class SoomlaCoreExtension : IExtension
		{

				public SoomlaCoreExtension ()
				{
						
				}

				public void Extend (IContext context)
				{
						context.Install<SoomlaCoreExtension>();

						GameObject CoreEventsObject = new GameObject ("CoreEvents");
		        		CoreEventsObject.hideFlags = HideFlags.HideInHierarchy;
		        		CoreEventsObject.AddComponent<CoreEvents>();

				}
		}
}
