/*
 * Stores the score from a set-score event in the model, then dispatches SUBMIT_SCORE so that the
 * high score update and leaderboard reporting run next.
 */
using System;
using UnityEngine;
using robotlegs.bender.extensions.commandCenter.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using fenlaro.virusgame.model;
using fenlaro.virusgame.events;

namespace fenlaro.virusgame.command {
	public class SetScoreCommand : ICommand {

		[Inject]
		public ScoreEvent evt { get; set; }

		[Inject]
		public VirusGameModel model { get; set; }

		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		public SetScoreCommand () {
		}

		public void Execute () {
			Debug.Log ("Set score command");
			model.score = evt.Score;
			dispatcher.Dispatch (new ScoreEvent (ScoreEvent.Type.SUBMIT_SCORE));
		}
	}
}
