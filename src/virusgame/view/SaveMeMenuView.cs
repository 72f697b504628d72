using System;
using strange.extensions.mediation.impl;

namespace fenlaro.virusgame.view
{
	/// <summary>
	/// Continue menu shown on game over: save me (only with a life in stock) or end the game.
	/// </summary>
	public class SaveMeMenuView : EventView, IVirusGameInventoryView
	{
		public event Action OnSaveMe;
		public event Action OnEndGame;

		public int Warrior { get; set; }
		public int VirusX { get; set; }
		public int Life { get; set; }
		public int Morphine { get; set; }

		public void SaveMe()
		{
			if(Life > 0 && OnSaveMe != null)
			{
				OnSaveMe();
			}
		}

		public void EndGame()
		{
			if(OnEndGame != null)
			{
				OnEndGame();
			}
		}
	}
}
