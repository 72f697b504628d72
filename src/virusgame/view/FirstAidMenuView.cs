/*
 * Holds the four item counts through IVirusGameInventoryView. Only morphine and warrior have use
 * methods, and neither lowers its own count.
 */
using System;
using strange.extensions.mediation.impl;
using fenlaro.virusgame.events;

namespace fenlaro.virusgame.view
{
	/// <summary>
	/// In-game item menu: its buttons raise UsedItem only for an item in stock.
	/// </summary>
	public class FirstAidMenuView : EventView, IVirusGameInventoryView
	{
		public event Action<VirusGameInventoryEvent.ItemType> UsedItem;

		public int Warrior { get; set; }
		public int VirusX { get; set; }
		public int Life { get; set; }
		public int Morphine { get; set; }

		public void UseMorphine()
		{
			Use(VirusGameInventoryEvent.ItemType.MORPHINE, Morphine);
		}

		public void UseWarrior()
		{
			Use(VirusGameInventoryEvent.ItemType.WARRIOR, Warrior);
		}

		/// <summary>
		/// A zero or negative count, or no subscriber, drops the request silently; for example,
		/// Morphine 0 raises nothing.
		/// </summary>
		private void Use(VirusGameInventoryEvent.ItemType itemType, int amount)
		{
			if(amount > 0 && UsedItem != null)
			{
				UsedItem(itemType);
			}
		}
	}
}
