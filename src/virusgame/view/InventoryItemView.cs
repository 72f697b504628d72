/*
 * Displays one inventory count, chosen by itemType, as text wrapped in prependString and
 * appendString. All four counts are stored whatever the type. Each setter rewrites the label only
 * when its item matches itemType, so one class can serve as the label for any item.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlaro.virusgame.events;
using strange.extensions.mediation.impl;

namespace fenlaro.virusgame.view
{
	public class InventoryItemView : EventView, IVirusGameInventoryView
	{
		public VirusGameInventoryEvent.ItemType itemType;
		public Text text;
		public string prependString = string.Empty;
		public string appendString = string.Empty;
		
		private int _morphine = 0;
		private int _life = 0;
		private int _virusX = 0;
		private int _warrior = 0;
		
		public int Morphine
		{
			get
			{
				return _morphine;
			}
			set
			{
				_morphine = value;
				
				if(itemType == VirusGameInventoryEvent.ItemType.MORPHINE)
				{
					SetText(_morphine);
				}
			}
		}
		
		public int Life
		{
			get
			{
				return _life;
			}
			set
			{
				_life = value;
				
				if(itemType == VirusGameInventoryEvent.ItemType.LIFE)
				{
					SetText(_life);
				}
			}
		}
		
		public int VirusX
		{
			get
			{
				return _virusX;
			}
			set
			{
				_virusX = value;
				
				if(itemType == VirusGameInventoryEvent.ItemType.VIRUS_X)
				{
					SetText(_virusX);
				}
			}
		}
		
		public int Warrior
		{
			get
			{
				return _warrior;
			}
			set
			{
				_warrior = value;
				
				if(itemType == VirusGameInventoryEvent.ItemType.WARRIOR)
				{
					SetText(_warrior);
				}
			}
		}
		
		/// <summary>
		/// With prependString "x" and an empty appendString, an amount of 3 shows as "x3".
		/// </summary>
		private void SetText(int amount)
		{
			text.text = prependString + amount + appendString;
		}
	}
}
