/*
 * Maps the single UniRateEvent type to UniRateCommand, so dispatching it on the bus calls
 * UniRate's PromptIfNetworkAvailable.
 */
using fenlaro.extensions.unirate.api;
using fenlaro.extensions.unirate.impl;
using robotlegs.bender.framework.api;

namespace fenlaro.extensions.unirate
{
	public class UniRateExtension : IExtension
	{
		[Inject]
		public robotlegs.bender.extensions.eventCommandMap.api.IEventCommandMap commandMap { get; set; }

		public void Extend(IContext context)
		{
			commandMap.Map(UniRateEvent.Type.PROMPT_IF_NETWORK_AVALIALBE).ToCommand<UniRateCommand>();
		}
	}
}
