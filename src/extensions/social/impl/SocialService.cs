/*
 * Implements ISocialService on Unity's Social API, so whichever platform is active there handles
 * sign-in, the leaderboard UI and score reports. Results come back through callbacks and become
 * events on the injected dispatcher. ReportScore without an id uses the leaderboard set by
 * SetDefaultLeaderboard.
 */
using UnityEngine;
using System;
using fenlaro.extensions.social.api;
using robotlegs.bender.extensions.eventDispatcher.api;

namespace fenlaro.extensions.social.impl
{
		public class SocialService : ISocialService
		{
				[Inject]
				public IEventDispatcher dispatcher{ get; set; }

				string defaultLeaderboardID;

				public SocialService ()
				{
		
				}

				public void SetDefaultLeaderboard (string leaderboardID)
				{
						defaultLeaderboardID = leaderboardID;
				}

				public void Authenticate ()
				{
						Debug.Log ("Authenticate");
						Social.localUser.Authenticate (HandleAuthenticate);
				}

				public bool Authenticated {
						get {
								return Social.localUser.authenticated;
						}
				}

				public void ShowLeaderboard ()
				{
						Debug.Log ("Show leaderboard ui");
						Social.ShowLeaderboardUI ();
				}

				public void ReportScore (long score)
				{
					ReportScore(score, defaultLeaderboardID);
				}

				public void ReportScore (long score, string leaderboardID)
				{
						Social.ReportScore (score, leaderboardID, OnReportScore);

				}

				void HandleAuthenticate (bool success)
				{
						Debug.Log ("HandleAuthenticate: " + success);

						// UPDATED goes out before the success or fail event and reads the local
						// user's flag, not the callback's argument. Listeners such as the mediator
						// therefore see the new state before SocialLeaderboardCommand shows the
						// board.
						dispatcher.Dispatch (new SocialLoggedInEvent (SocialLoggedInEvent.Type.UPDATED, Authenticated));

						if (success) {
								dispatcher.Dispatch (new SocialEvent (SocialEvent.Type.ON_AUTHENTICATE_SUCCESS));
						} else {
								dispatcher.Dispatch (new SocialEvent (SocialEvent.Type.ON_AUTHENTICATE_FAIL));
						}
				}

				void OnReportScore (bool success)
				{
						if (success) {
								dispatcher.Dispatch (new SocialLeaderboardEvent (SocialLeaderboardEvent.Type.ON_REPORT_SCORE));
						} else {
							dispatcher.Dispatch (new SocialLeaderboardEvent (SocialLeaderboardEvent.Type.ON_FAIL_REPORT_SCORE));
						}
				}
		}
}
