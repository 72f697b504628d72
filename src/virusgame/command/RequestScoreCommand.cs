/*
 * Answers score queries by turning a request event into a matching response event that carries
 * either the current score or the stored high score.
 */
using System;
using UnityEngine;
using robotlegs.bender.extensions.commandCenter.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using fenlaro.virusgame.model;
using fenlaro.virusgame.events;

namespace fenlaro.virusgame.command {
	public class RequestScoreCommand : ICommand {

		public RequestScoreCommand () {
		}

		#region INJECT
		[Inject]
		public ScoreEvent scoreEvt { get; set; }
		#endregion

		#region INJECT
		[Inject]
		public VirusGameModel model { get; set; }
		#endregion

		#region INJECT
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		#endregion

		public void Execute () {
			// This command is mapped to both request types in the config; any other type falls
			// through without dispatching anything.
			switch ((ScoreEvent.Type)scoreEvt.type) {
			case ScoreEvent.Type.REQUEST_SCORE:
				Debug.Log ("Request score: " + model.score);
				// The response uses a separate ON_ type, so listeners to it do not trigger this
				// command again.
				dispatcher.Dispatch (new ScoreEvent (ScoreEvent.Type.ON_REQUEST_SCORE, model.score));
				break;
			case ScoreEvent.Type.REQUEST_HIGH_SCORE:
				Debug.Log ("Request high score: " + model.Highscore);
				dispatcher.Dispatch (new ScoreEvent (ScoreEvent.Type.ON_REQUEST_HIGH_SCORE, model.Highscore));
				break;
			}
		}
	}
}
