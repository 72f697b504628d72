/*
 * Links a leaderboard view to the context. It seeds the view's sign-in state once and updates it
 * on each UPDATED event. It also forwards the view's AUTHENTICATE and SHOW_LEADERBOARD events to
 * the shared dispatcher, so the mapped commands run.
 */
using System;
using robotlegs.bender.extensions.mediatorMap.api;
using fenlaro.extensions.social.api;
using robotlegs.bender.extensions.eventDispatcher.api;

using UnityEngine;

namespace fenlaro.extensions.social.impl
{
		public class SocialLeaderboardMediator : IMediator
		{
				[Inject]
				public IEventDispatcher dispatcher;

				[Inject]
				public ISocialLeaderboardView view;

				public void Initialize ()
				{
						
						// The ON_REQUEST listener exists only for the Dispatch call, so the view
						// gets the state only if SocialRequestLoggedInCommand answers during that
						// call.
						dispatcher.AddEventListener<SocialLoggedInEvent>(SocialLoggedInEvent.Type.ON_REQUEST, SetLoggedIn);
						dispatcher.Dispatch(new SocialLoggedInEvent(SocialLoggedInEvent.Type.REQUEST));
						dispatcher.RemoveEventListener<SocialLoggedInEvent>(SocialLoggedInEvent.Type.ON_REQUEST, SetLoggedIn);

						dispatcher.AddEventListener<SocialLoggedInEvent>(SocialLoggedInEvent.Type.UPDATED, SetLoggedIn);
						
						view.dispatcher.AddEventListener(SocialEvent.Type.AUTHENTICATE, dispatcher.Dispatch);
						view.dispatcher.AddEventListener (SocialLeaderboardEvent.Type.SHOW_LEADERBOARD, dispatcher.Dispatch);
						
						Debug.Log("Mediated");
				}

				void SetLoggedIn(SocialLoggedInEvent evt){
					view.LoggedIn = evt.LoggedIn;
				}

				public void Destroy ()
				{
						// Removes every listener Initialize left in place; the ON_REQUEST one is
						// already gone.
						dispatcher.RemoveEventListener<SocialLoggedInEvent>(SocialLoggedInEvent.Type.UPDATED, SetLoggedIn);
						view.dispatcher.RemoveEventListener(SocialEvent.Type.AUTHENTICATE, dispatcher.Dispatch);
						view.dispatcher.RemoveEventListener (SocialLeaderboardEvent.Type.SHOW_LEADERBOARD, dispatcher.Dispatch);
				}
		}
}
