/*
 * Posts to the wall, logging in first when needed. When not logged in, the command detains itself
 * in the context so it outlives Execute and waits for a login result. On success it re-dispatches
 * an identical POST event, which runs a new command instance that now finds the user logged in.
 */
using System;
using fenlaro.extensions.facebook.api;
using robotlegs.bender.extensions.commandCenter.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using UnityEngine;
using robotlegs.bender.framework.api;

namespace fenlaro.extensions.facebook.impl
{
	public class FacebookPostCommand : ICommand
	{
		public FacebookPostCommand ()
		{
		}
		
		[Inject]
		public FacebookPostEvent facebookEvt { get; set; }
		
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		
		[Inject]
		public IFacebookService service { get; set; }
		
		[Inject]
		public IContext context { get; set; }

		public void Execute ()
		{
			Debug.Log("Execute");
			switch ((FacebookPostEvent.Type)facebookEvt.type)
			{
				case FacebookPostEvent.Type.POST:
					if (!service.IsLoggedIn)
					{
						// Listeners are added before LOGIN is dispatched, so a result raised
						// during that dispatch is still caught.
						context.Detain(this);
						dispatcher.AddEventListener(FacebookEvent.Type.ON_LOGIN_SUCCESS, OnLoginSuccess);
						dispatcher.AddEventListener(FacebookEvent.Type.ON_LOGIN_FAIL, OnLoginFail);
						dispatcher.Dispatch(new FacebookEvent(FacebookEvent.Type.LOGIN));
					}
					else
					{
						service.PostToWall(facebookEvt.link, facebookEvt.linkName, facebookEvt.linkCaption, facebookEvt.linkDescription, facebookEvt.picture);
					}
				break;
			}
		}
		
		void OnLoginSuccess()
		{
			dispatcher.Dispatch(new FacebookPostEvent(FacebookPostEvent.Type.POST, facebookEvt.link, facebookEvt.linkName, facebookEvt.linkCaption, facebookEvt.linkDescription, facebookEvt.picture));
			Release();
		}
		
		void OnLoginFail()
		{
			Release();
		}
		
		public void Release ()
		{
			// Release undoes both listeners and the Detain; both result handlers end here, so the
			// command is released once per login attempt.
			dispatcher.RemoveEventListener(FacebookEvent.Type.ON_LOGIN_SUCCESS, OnLoginSuccess);
			dispatcher.RemoveEventListener(FacebookEvent.Type.ON_LOGIN_FAIL, OnLoginFail);
			context.Release(this);
		}
	}
}
