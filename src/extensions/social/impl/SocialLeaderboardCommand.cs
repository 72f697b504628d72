/*
 * Handles leaderboard requests. REPORT_SCORE passes the score to the service, for the event's
 * leaderboard or the default one. SHOW_LEADERBOARD opens the board at once when signed in.
 * Otherwise the command keeps itself alive, listens for the sign-in outcome and asks for sign-in.
 * It shows the board on success, and on either outcome it removes its listeners and releases
 * itself.
 */
using System;
using robotlegs.bender.extensions.commandCenter.api;

using fenlaro.extensions.social.api;

using UnityEngine;

using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.framework.api;

namespace fenlaro.extensions.social.impl
{
		public class SocialLeaderboardCommand : ICommand
		{
				[Inject]
				public IEventDispatcher dispatcher { get; set; }

				[Inject]
				public IContext context{ get; set; }

				[Inject]
				public SocialLeaderboardEvent evt { get; set; }

				[Inject]
				public ISocialService service { get; set; }

				public void Execute ()
				{

						switch ((SocialLeaderboardEvent.Type)evt.type) {

						case SocialLeaderboardEvent.Type.SHOW_LEADERBOARD:

								if (service.Authenticated) {
										service.ShowLeaderboard ();
								} else {
									// Detain keeps this command alive after Execute returns, until
									// Cleanup calls Release.
									context.Detain(this);
									dispatcher.AddEventListener(SocialEvent.Type.ON_AUTHENTICATE_SUCCESS, OnAuthenticateSuccess);
									dispatcher.AddEventListener(SocialEvent.Type.ON_AUTHENTICATE_FAIL, Cleanup);	//fail or cancel
									dispatcher.Dispatch(new SocialEvent(SocialEvent.Type.AUTHENTICATE));
								}

								break;
						
							case fenlaro.extensions.social.api.SocialLeaderboardEvent.Type.REPORT_SCORE:
								if(evt.LeaderboardID != null)
									service.ReportScore(evt.Score, evt.LeaderboardID);
								else
									service.ReportScore(evt.Score);
								break;
						}
				}

			void OnAuthenticateSuccess(){
				// Listeners are removed before the board is shown, so a later sign-in event cannot
				// reach this command.
				Cleanup();

				service.ShowLeaderboard ();

			}

			void Cleanup ()
			{
				dispatcher.RemoveEventListener (SocialEvent.Type.ON_AUTHENTICATE_SUCCESS, OnAuthenticateSuccess);	//success
				dispatcher.RemoveEventListener (SocialEvent.Type.ON_AUTHENTICATE_FAIL, Cleanup);	//fail or cancel
				context.Release (this);
			}

		}
}
