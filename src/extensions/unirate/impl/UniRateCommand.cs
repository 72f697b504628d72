/*
 * Calls PromptIfNetworkAvailable on UniRate's shared instance and reads nothing from the event.
 */
using robotlegs.bender.extensions.commandCenter.api;

namespace fenlaro.extensions.unirate.impl
{
	public class UniRateCommand : ICommand
	{
		public void Execute()
		{
			UniRate.Instance.PromptIfNetworkAvailable();
		}
	}
}
