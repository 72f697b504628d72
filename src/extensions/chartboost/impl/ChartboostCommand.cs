/*
 * Runs for CACHE_INTERSTITIAL and SHOW_INTERSTITIAL events and hands the event's location to the
 * matching ChartboostService method.
 */
using System;
using fenlaro.extensions.chartboost.api;
using robotlegs.bender.extensions.commandCenter.api;
using UnityEngine;

namespace fenlaro.extensions.chartboost.impl
{
	public class ChartboostCommand : ICommand
	{
		public ChartboostCommand()
		{
		}
		
		[Inject]
		public ChartboostEvent evt { get; set; }
		
		[Inject]
		public ChartboostService service { get; set; }
		
		public void Execute()
		{
			// The event's type is cast back to ChartboostEvent.Type; any other type value falls
			// through the switch and does nothing.
			switch((ChartboostEvent.Type)evt.type)
			{
				case ChartboostEvent.Type.CACHE_INTERSTITIAL:
					service.CacheInterstitial(evt.Location);
					break;
				case ChartboostEvent.Type.SHOW_INTERSTITIAL:
					service.ShowInterstitial(evt.Location);
					break;
			}
		}
	}
}
