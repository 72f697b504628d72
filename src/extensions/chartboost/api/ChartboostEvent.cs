/*
 * Event type carrying an interstitial location between views, ChartboostCommand and
 * ChartboostService; requests use the first two Type values, and the ON_ values report SDK
 * callbacks.
 */
using robotlegs.bender.extensions.eventDispatcher.impl;
using ChartboostSDK;

namespace fenlaro.extensions.chartboost.api
{
	public class ChartboostEvent : Event
	{
		public enum Type
		{
			CACHE_INTERSTITIAL,
			SHOW_INTERSTITIAL,
			
			ON_CACHE_INTERSTITIAL,
			ON_CLICK_INTERSTITIAL,
			ON_FAIL_TO_LOAD_INTERSTITIAL,
			ON_CLOSE_INTERSTITIAL,
			ON_DISMISS_INTERSTITIAL,
			ON_DISPLAY_INTERSTITIAL
		}
		
		private CBLocation _location;
		private CBImpressionError _error;
		
		public ChartboostEvent(ChartboostEvent.Type type, CBLocation location) : base(type)
		{
			_location = location;
		}
		
		/// <summary>
		/// Only this constructor sets Error; events made with the two-argument form leave it at its
		/// default value.
		/// </summary>
		public ChartboostEvent(ChartboostEvent.Type type, CBLocation location, CBImpressionError error) : base(type)
		{
			_location = location;
			_error = error;
		}
		
		public CBLocation Location { get { return _location; } }
		
		public CBImpressionError Error { get { return _error; } }
	}
}
