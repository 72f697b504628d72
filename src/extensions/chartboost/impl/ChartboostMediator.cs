/*
 * Relays a view's cache and show requests from the view's own dispatcher onto the shared context
 * dispatcher, where the command map turns them into ChartboostCommand runs.
 */
using System;
using fenlaro.extensions.chartboost.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;

namespace fenlaro.extensions.chartboost.impl
{
	public class ChartboostMediator : IMediator
	{
		public ChartboostMediator()
		{
		}
		
		[Inject]		
		public IEventDispatcher dispatcher { get; set; }
		
		[Inject]
		public IChartboostView view { get; set; }
		
		public void Initialize()
		{
			view.dispatcher.AddEventListener(ChartboostEvent.Type.CACHE_INTERSTITIAL, dispatcher.Dispatch);
			view.dispatcher.AddEventListener(ChartboostEvent.Type.SHOW_INTERSTITIAL, dispatcher.Dispatch);
		}
		
		public void Destroy()
		{
			// Removal uses the same event types and method as Initialize, so the listeners added
			// there are the ones removed.
			view.dispatcher.RemoveEventListener(ChartboostEvent.Type.CACHE_INTERSTITIAL, dispatcher.Dispatch);
			view.dispatcher.RemoveEventListener(ChartboostEvent.Type.SHOW_INTERSTITIAL, dispatcher.Dispatch);
		}
	}
}
