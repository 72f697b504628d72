using strange.extensions.mediation.impl;

namespace fenlaro.extensions.sound.api.view
{
	/// <summary>
	/// A view whose sound events SoundMediator forwards to the bus.
	/// </summary>
	public interface ISoundView : IEventView
	{
	}
}
