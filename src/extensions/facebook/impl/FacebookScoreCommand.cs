/*
 * Handles score requests: SUBMIT_SCORE passes the event's score straight to the service, while
 * GET_SCORES first checks login. When logged out it detains itself and dispatches LOGIN. After
 * ON_LOGIN_SUCCESS it dispatches a fresh GET_SCORES that a new command instance serves, and either
 * login result releases it.
 */
using System;
using fenlaro.extensions.facebook.api;
using robotlegs.bender.extensions.commandCenter.api;
using UnityEngine;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.framework.api;

namespace fenlaro.extensions.facebook.impl
{
	public class FacebookScoreCommand : ICommand
	{
		public FacebookScoreCommand()
		{
		}
		
		[Inject]
		public FacebookScoreEvent evt { get; set; }
		
		[Inject]
		public IFacebookService service { get; set; }
		
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		
		[Inject]
		public IContext context { get; set; }
		
		public void Execute ()
		{
			Debug.Log("Facebook score command");
			switch((FacebookScoreEvent.Type)evt.type) {
			case FacebookScoreEvent.Type.GET_SCORES:
				if (!service.IsLoggedIn)
				{
					context.Detain(this);
					dispatcher.AddEventListener(FacebookEvent.Type.ON_LOGIN_SUCCESS, OnLoginSuccess);
					dispatcher.AddEventListener(FacebookEvent.Type.ON_LOGIN_FAIL, OnLoginFail);
					dispatcher.Dispatch(new FacebookEvent(FacebookEvent.Type.LOGIN));
				}
				else
				{
					service.GetScores();
				}
				break;
			case FacebookScoreEvent.Type.SUBMIT_SCORE:
				Debug.Log("Submit Score");
				service.SubmitScore(evt.Score);
				break;
			}
		}
		
		void OnLoginSuccess()
		{
			// The re-dispatched GET_SCORES carries no payload, matching the one-argument
			// constructor used for requests.
			dispatcher.Dispatch(new FacebookScoreEvent(FacebookScoreEvent.Type.GET_SCORES));
			Release();
		}
		
		void OnLoginFail()
		{
			Release();
		}
		
		public void Release ()
		{
			// Handlers are removed before context.Release, so a later login result does not reach
			// a released command.
			dispatcher.RemoveEventListener(FacebookEvent.Type.ON_LOGIN_SUCCESS, OnLoginSuccess);
			dispatcher.RemoveEventListener(FacebookEvent.Type.ON_LOGIN_FAIL, OnLoginFail);
			context.Release(this);
		}
	}
}
