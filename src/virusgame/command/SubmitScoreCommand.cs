/*
 * Raises the stored high score when the current score beats it, then reports the current score to
 * the platform leaderboard and to Facebook, for whichever the player is signed into.
 */
using System;
using UnityEngine;
using robotlegs.bender.extensions.commandCenter.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using fenlaro.virusgame.model;
using fenlaro.virusgame.events;
using fenlaro.extensions.social.api;
using fenlaro.extensions.social;
using fenlaro.extensions.facebook.api;

namespace fenlaro.virusgame.command {
	public class SubmitScoreCommand : ICommand {

		public SubmitScoreCommand () {
		}

		#region INJECT
		[Inject]
		public VirusGameModel model { get; set; }
		#endregion

		#region INJECT
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		#endregion

		public void Execute () {
			Debug.Log ("Submit score command");
			// The comparison is strictly greater, so a tie leaves the stored value unchanged.
			if (model.score > model.Highscore) {
				model.Highscore = model.score;
			}


			// This command also runs on social and Facebook login success, so signing in later
			// reports the score still held in the model.
			if (Social.localUser.authenticated) {
				dispatcher.Dispatch (new SocialLeaderboardEvent (SocialLeaderboardEvent.Type.REPORT_SCORE, model.score, "YOUR_LEADERBOARD_ID"));
			}

			if (FB.IsLoggedIn) {
				Debug.Log ("You are logged in");
				dispatcher.Dispatch (new FacebookScoreEvent (FacebookScoreEvent.Type.SUBMIT_SCORE, model.score));
			}
		}
	}
}
