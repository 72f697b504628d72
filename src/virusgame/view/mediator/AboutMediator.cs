/*
 * Mediator for the about view. It receives the view and the dispatcher by injection, and its
 * Initialize and Destroy are empty, so it registers no listeners.
 */
using strange.extensions.mediation.impl;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;
using fenlaro.virusgame.view.mediator;
using fenlaro.virusgame.events;
using fenlaro.extensions.facebook.api;
using UnityEngine;

namespace fenlaro.virusgame.view.mediator
{
	public class AboutMediator : IMediator
	{
		[Inject]
		public AboutView view { get; set; }

		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		public void Initialize()
		{
			
		}

		public void Destroy()
		{
			
		}
	}
}
