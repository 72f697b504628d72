/*
 * Copies the level info carried by a save event into the shared model, where ChangePageCommand
 * later hands it to the game page.
 */
using robotlegs.bender.extensions.commandCenter.api;
using fenlaro.virusgame.model;
using fenlaro.virusgame.events;

namespace fenlaro.virusgame.command {
	public class LevelSaveInfoCommand : ICommand {

		[Inject]
		public LevelSaveEvent evt;

		[Inject]
		public VirusGameModel model;

		public LevelSaveInfoCommand () {
		}

		public void Execute () {
			model.lastLevelInfo = evt.LevelInfo;
		}
	}
}
