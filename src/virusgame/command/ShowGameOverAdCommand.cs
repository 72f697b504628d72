/*
 * Reads or writes the model's flag for showing the game-over ad: SET_SHOW stores the event's
 * value, and GET_SHOW answers with a GET_SHOW_RESPONSE event carrying the stored value.
 */
using System;
using robotlegs.bender.extensions.commandCenter.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using fenlaro.virusgame.events;
using fenlaro.virusgame.model;

namespace fenlaro.virusgame.command {
	public class ShowGameOverAdCommand : ICommand {

		public ShowGameOverAdCommand () {
		}

		#region INJECT
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		#endregion

		#region INJECT
		[Inject]
		public ShowGameOverAdEvent evt { get; set; }
		#endregion

		#region INJECT
		[Inject]
		public VirusGameModel model { get; set; }
		#endregion

		public void Execute () {
			// GET_SHOW_RESPONSE is not mapped to this command, so that type has no case here.
			switch ((ShowGameOverAdEvent.Type)evt.type) {
				case ShowGameOverAdEvent.Type.SET_SHOW:
					model.showGameOverAd = evt.show;
					break;
				case ShowGameOverAdEvent.Type.GET_SHOW:
					dispatcher.Dispatch(new ShowGameOverAdEvent(ShowGameOverAdEvent.Type.GET_SHOW_RESPONSE, model.showGameOverAd));
					break;
			}
		}
	}
}
