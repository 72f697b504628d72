using strange.extensions.mediation.impl;

namespace fenlaro.extensions.chartboost.api
{
	/// <summary>
	/// A view whose interstitial requests ChartboostMediator forwards to the bus.
	/// </summary>
	public interface IChartboostView : IEventView
	{
	}
}
