/*
 * Inventory event naming an item and an amount: for USE the amount is how many to remove, and for
 * CHANGED it is the item's new balance.
 */
using System;
using robotlegs.bender.extensions.eventDispatcher.impl;

namespace fenlaro.virusgame.events {
	public class VirusGameInventoryEvent : Event {

		public enum ItemType {
			WARRIOR,
			LIFE,
			VIRUS_X,
			MORPHINE
		}

		public enum Type {
			CHANGED,
			USE
		}

		public VirusGameInventoryEvent.ItemType itemType;

		public int amount;

		public VirusGameInventoryEvent (VirusGameInventoryEvent.Type type, VirusGameInventoryEvent.ItemType itemType, int amount) : base(type) {
			this.itemType = itemType;
			this.amount = amount;
		}
	}
}
