/*
 * Registers the Facebook feature in a robotlegs context. It maps IFacebookService to a
 * FacebookService singleton and mediates login views with FacebookLoginMediator. It routes post,
 * login, logout and score request events to their commands.
 */
using System;
using fenlaro.extensions.facebook.api;
using fenlaro.extensions.facebook.impl;
using robotlegs.bender.framework.api;
using Facebook;

namespace fenlaro.extensions.facebook
{
	public class FacebookExtension : IExtension
	{
		public FacebookExtension()
		{
		}

		#region config
		[Inject]
		public robotlegs.bender.extensions.eventCommandMap.api.IEventCommandMap commandMap { get; set; }
		
		[Inject]
		public robotlegs.bender.extensions.mediatorMap.api.IMediatorMap mediatorMap { get; set; }
		#endregion config
		
		public void Extend(IContext context)
		{
			context.injector.Map<IFacebookService>().ToSingleton<FacebookService>();
			// Resolving the service here creates the singleton at extension time and calls Init
			// before any command can use it.
			context.injector.GetInstance<IFacebookService>().Init();
				
			mediatorMap.Map(typeof(IFacebookLoginView)).ToMediator(typeof(FacebookLoginMediator));
			
			commandMap.Map(FacebookPostEvent.Type.POST).ToCommand<FacebookPostCommand>();
			commandMap.Map(FacebookEvent.Type.LOGIN).ToCommand<FacebookCommand>();
			commandMap.Map(FacebookEvent.Type.LOGOUT).ToCommand<FacebookCommand>();
			commandMap.Map(FacebookScoreEvent.Type.SUBMIT_SCORE).ToCommand<FacebookScoreCommand>();
			commandMap.Map(FacebookScoreEvent.Type.GET_SCORES).ToCommand<FacebookScoreCommand>();
		}
	}
}
