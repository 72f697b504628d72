/*
 * Wraps the store inventory for the four game items. Balances are read live from the store on each
 * access, the use methods take items from it, and every balance change the store reports is
 * re-dispatched as a CHANGED inventory event. Nothing is cached, so the store remains the only
 * source of the counts.
 */
using System;
using UnityEngine;
using Soomla.Store;
using fenlaro.virusgame.events;
using robotlegs.bender.extensions.eventDispatcher.api;

namespace fenlaro.virusgame.model {
	public class VirusGameInventoryModel {
		[Inject]
		public IEventDispatcher dispatcher;

		public VirusGameInventoryModel() {
			Debug.Log (StoreEvents.Instance);
			// The handler stays subscribed for the model's lifetime; the config maps this model as
			// a singleton, so one subscription exists.
			StoreEvents.OnGoodBalanceChanged += OnGoodBalanceChanged;
		}

		public int Morphine {
			get {
				return StoreInventory.GetItemBalance("morphine");
			}
		}

		public int Life {
			get {
				return StoreInventory.GetItemBalance ("life");
			}
		}

		public int VirusX {
			get {
				return StoreInventory.GetItemBalance ("virusx");
			}
		}

		public int Warrior {
			get {
				return StoreInventory.GetItemBalance ("warrior");
			}
		}

		public void UseMorphine (int amount) {
			StoreInventory.TakeItem ("morphine", amount);
		}

		public void UseLife (int amount) {
			StoreInventory.TakeItem ("life", amount);
		}

		public void UseVirusX (int amount) {
			StoreInventory.TakeItem ("virusx", amount);
		}

		public void UseWarrior (int amount) {
			StoreInventory.TakeItem ("warrior", amount);
		}

		public void OnGoodBalanceChanged (VirtualGood good, int balance, int amountAdded) {
			Debug.Log (good.Name);
			// The amount sent is the balance re-read from the store, not the handler's balance
			// argument; goods with other ids are ignored.
			switch (good.ItemId) {
				case "warrior":
					dispatcher.Dispatch(new VirusGameInventoryEvent(VirusGameInventoryEvent.Type.CHANGED, VirusGameInventoryEvent.ItemType.WARRIOR, Warrior));
					break;
				case "life":
					dispatcher.Dispatch(new VirusGameInventoryEvent(VirusGameInventoryEvent.Type.CHANGED, VirusGameInventoryEvent.ItemType.LIFE, Life));
					break;
				case "virusx":
					dispatcher.Dispatch(new VirusGameInventoryEvent(VirusGameInventoryEvent.Type.CHANGED, VirusGameInventoryEvent.ItemType.VIRUS_X, VirusX));
					break;
				case "morphine":
					dispatcher.Dispatch(new VirusGameInventoryEvent(VirusGameInventoryEvent.Type.CHANGED, VirusGameInventoryEvent.ItemType.MORPHINE, Morphine));
					break;
			}
		}
	}
}
