/*
 * Wraps the static Chartboost SDK interstitial API: requests go out through CacheInterstitial and
 * ShowInterstitial, and the SDK's static callbacks become ChartboostEvent notifications on the
 * injected dispatcher. The cached list tracks locations whose interstitial was reported ready, so
 * a show is refused for any other location. Subscriptions are made in the constructor and undone
 * in Dispose.
 */
using System;
using System.Collections.Generic;
using fenlaro.extensions.chartboost.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using ChartboostSDK;
using UnityEngine;

namespace fenlaro.extensions.chartboost.impl
{
	public class ChartboostService : IDisposable
	{
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		/// <summary>
		/// Entries are added in DidCacheInterstitial and removed when shown or in DidFailToLoadInterstitial.
		/// </summary>
		List<CBLocation> cached = new List<CBLocation>();
		
		public ChartboostService()
		{
			// Static events outlive this instance, so these handlers stay attached until Dispose
			// removes them.
			Chartboost.didCacheInterstitial += DidCacheInterstitial;
			Chartboost.didClickInterstitial += DidClickInterstitial;
			Chartboost.didFailToLoadInterstitial += DidFailToLoadInterstitial;
			Chartboost.didCloseInterstitial += DidCloseInterstitial;
			Chartboost.didDismissInterstitial += DidDismissInterstitial;
			Chartboost.didDisplayInterstitial += DidDisplayInterstitial;
		}
		
		public void Dispose()
		{
			Chartboost.didCacheInterstitial -= DidCacheInterstitial;
			Chartboost.didClickInterstitial -= DidClickInterstitial;
			Chartboost.didFailToLoadInterstitial -= DidFailToLoadInterstitial;
			Chartboost.didCloseInterstitial -= DidCloseInterstitial;
			Chartboost.didDismissInterstitial -= DidDismissInterstitial;
			Chartboost.didDisplayInterstitial -= DidDisplayInterstitial;
		}
		
		public void ShowInterstitial(CBLocation location)
		{
			// Each show consumes the cached entry, so a location must be cached again before its
			// next show.
			if (cached.Contains(location))
			{
				Debug.Log("About to show cached interstitial at: " + location.ToString());
				cached.Remove(location);
				Chartboost.showInterstitial(location);
			}
			else
			{
				Debug.Log("Cannot show interstitial at " + location + ", not cached");
				// A refused show is reported like an SDK load failure with an Internal error, so
				// listeners see ON_FAIL_TO_LOAD_INTERSTITIAL either way.
				DidFailToLoadInterstitial (location, CBImpressionError.Internal);
			}
		}
		
		public void CacheInterstitial(CBLocation location)
		{
			Debug.Log("CacheInterstitial: " + location.ToString());
			// Only requests caching; the location is added to cached when DidCacheInterstitial is
			// called back.
			Chartboost.cacheInterstitial(location);
		}

		void DidCacheInterstitial (CBLocation location)
		{
			// The Contains check keeps at most one entry per location even if the same location is
			// reported cached twice.
			if (!cached.Contains(location))
			{
				cached.Add(location);
			}
			
			Debug.Log("DidCacheInterstitial: " + location.ToString());
			dispatcher.Dispatch(new ChartboostEvent(ChartboostEvent.Type.ON_CACHE_INTERSTITIAL, location));
		}
		
		void DidClickInterstitial (CBLocation location)
		{
			Debug.Log("DidClickInterstitial: " + location.ToString());
			dispatcher.Dispatch(new ChartboostEvent(ChartboostEvent.Type.ON_CLICK_INTERSTITIAL, location));
		}
		
		void DidFailToLoadInterstitial (CBLocation location, CBImpressionError error)
		{
			if (cached.Contains(location))
			{
				cached.Remove(location);
			}

			Debug.Log("DidFailToLoadInterstitial: " + location.ToString() + ", Error: " + error.ToString());
			// Fail events are the only ones built with the error argument.
			dispatcher.Dispatch(new ChartboostEvent(ChartboostEvent.Type.ON_FAIL_TO_LOAD_INTERSTITIAL, location, error));
		}
		
		void DidCloseInterstitial (CBLocation location)
		{
			Debug.Log("DidCloseInterstitial: " + location.ToString());
			dispatcher.Dispatch(new ChartboostEvent(ChartboostEvent.Type.ON_CLOSE_INTERSTITIAL, location));
		}
		
		void DidDismissInterstitial (CBLocation location)
		{
			Debug.Log("DidDismissInterstitial: " + location.ToString());
			dispatcher.Dispatch(new ChartboostEvent(ChartboostEvent.Type.ON_DISMISS_INTERSTITIAL, location));
		}
		
		void DidDisplayInterstitial (CBLocation location)
		{
			Debug.Log("DidDisplayInterstitial: " + location.ToString());
			dispatcher.Dispatch(new ChartboostEvent(ChartboostEvent.Type.ON_DISPLAY_INTERSTITIAL, location));
		}
	}
}
