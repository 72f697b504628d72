using strange.extensions.mediation.impl;

namespace fenlaro.virusgame.view
{
	/// <summary>
	/// A view that is fed the item counts by VirusGameInventoryMediator.
	/// </summary>
	public interface IVirusGameInventoryView : IEventView
	{
		int Warrior { get; set; }
		int VirusX { get; set; }
		int Life { get; set; }
		int Morphine { get; set; }
	}
}
