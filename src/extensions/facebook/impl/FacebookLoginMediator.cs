/*
 * Keeps a login view in step with login state. The view's LOGIN and LOGOUT requests are forwarded
 * to the shared dispatcher, and login success, login failure and LOGOUT on that dispatcher set the
 * view's state. The view starts from FB.IsLoggedIn.
 */
using System;
using fenlaro.extensions.facebook.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;

namespace fenlaro.extensions.facebook.impl
{
	public class FacebookLoginMediator : IMediator
	{
		public FacebookLoginMediator ()
		{
		}
		
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		
		[Inject]
		public IFacebookLoginView view { get; set; }

		public void Initialize ()
		{					
			view.dispatcher.AddEventListener(FacebookEvent.Type.LOGIN, dispatcher.Dispatch);
			view.dispatcher.AddEventListener(FacebookEvent.Type.LOGOUT, dispatcher.Dispatch);
			
			dispatcher.AddEventListener(FacebookEvent.Type.ON_LOGIN_SUCCESS, OnLogin);
			dispatcher.AddEventListener(FacebookEvent.Type.ON_LOGIN_FAIL, OnLogout);
			// A forwarded LOGOUT reaches this listener too, so the view shows logged out as soon
			// as logout is requested, without waiting for a result event.
			dispatcher.AddEventListener(FacebookEvent.Type.LOGOUT, OnLogout);
			
			view.SetLoggedIn(FB.IsLoggedIn);
		}
		
		public void Destroy ()
		{
			view.dispatcher.RemoveEventListener(FacebookEvent.Type.LOGIN, dispatcher.Dispatch);
			view.dispatcher.RemoveEventListener(FacebookEvent.Type.LOGOUT, dispatcher.Dispatch);
			
			dispatcher.RemoveEventListener(FacebookEvent.Type.ON_LOGIN_SUCCESS, OnLogin);
			dispatcher.RemoveEventListener(FacebookEvent.Type.ON_LOGIN_FAIL, OnLogout);
			dispatcher.RemoveEventListener(FacebookEvent.Type.LOGOUT, OnLogout);
		}
		
		void OnLogin ()
		{
			view.SetLoggedIn(true);
		}
		
		void OnLogout ()
		{
			view.SetLoggedIn(false);
		}
	}
}
