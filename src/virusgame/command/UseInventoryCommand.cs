/*
 * Spends inventory items by routing the item type on a USE event to the matching model method,
 * which takes that amount from the store balance.
 */
using robotlegs.bender.extensions.commandCenter.api;
using fenlaro.virusgame.events;
using fenlaro.virusgame.model;
using UnityEngine;

namespace fenlaro.virusgame.command {
	public class UseInventoryCommand : ICommand {

		[Inject]
		public VirusGameInventoryEvent evt;

		[Inject]
		public VirusGameInventoryModel model;

		public UseInventoryCommand () {
		}

		#region ICommand implementation
		public void Execute () {

			switch (evt.itemType) {
				case VirusGameInventoryEvent.ItemType.LIFE:
					// Here the amount is the number of items to remove, not a new balance.
					model.UseLife(evt.amount);
					break;
				case VirusGameInventoryEvent.ItemType.MORPHINE:
					model.UseMorphine(evt.amount);
					break;
				case VirusGameInventoryEvent.ItemType.VIRUS_X:
					model.UseVirusX(evt.amount);
					break;
				case VirusGameInventoryEvent.ItemType.WARRIOR:
					model.UseWarrior(evt.amount);
					break;
			}

		}
		#endregion
	}
}
