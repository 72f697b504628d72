/*
 * Wires the Chartboost interstitial feature into a robotlegs context. It creates the SDK's host
 * GameObject and maps ChartboostService as a singleton. It routes cache and show request events to
 * ChartboostCommand and mediates any IChartboostView with ChartboostMediator, which forwards those
 * requests from views.
 */
using System;
using fenlaro.extensions.chartboost.api;
using fenlaro.extensions.chartboost.impl;
using robotlegs.bender.framework.api;

namespace fenlaro.extensions.chartboost
{
	public class ChartboostExtension : IExtension
	{
		public ChartboostExtension()
		{
		}
		
		[Inject]
		public robotlegs.bender.extensions.eventCommandMap.api.IEventCommandMap commandMap { get; set; }
		
		[Inject]
		public robotlegs.bender.extensions.mediatorMap.api.IMediatorMap mediatorMap { get; set; }
		
		public void Extend(IContext context)
		{
			//Something needs to be put in for this ti work. 
			UnityEngine.GameObject go = new UnityEngine.GameObject("Chartboost");
			go.AddComponent<ChartboostSDK.Chartboost>();
			// HideInHierarchy only hides the object in the editor hierarchy; it still exists in
			// the scene.
			go.hideFlags = UnityEngine.HideFlags.HideInHierarchy;
			
			context.injector.Map<ChartboostService>().AsSingleton();
			commandMap.Map(ChartboostEvent.Type.CACHE_INTERSTITIAL).ToCommand<ChartboostCommand>();
			commandMap.Map(ChartboostEvent.Type.SHOW_INTERSTITIAL).ToCommand<ChartboostCommand>();
			mediatorMap.Map(typeof(IChartboostView)).ToMediator(typeof(ChartboostMediator));
		}
	}
}
