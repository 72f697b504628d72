using robotlegs.bender.framework.api;

namespace fenlaro.extensions.tracker
{
	/// <summary>
	/// Installed at start; no part of the game sends it anything to track.
	/// </summary>
	public class TrackerExtension : IExtension
	{
		public void Extend(IContext context)
		{
		}
	}
}
