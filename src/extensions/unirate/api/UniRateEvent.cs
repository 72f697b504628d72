/*
 * An event that carries only its type, which UniRateExtension maps to UniRateCommand.
 */
using robotlegs.bender.extensions.eventDispatcher.impl;

namespace fenlaro.extensions.unirate.api
{
	public class UniRateEvent : Event
	{
		public enum Type
		{
			PROMPT_IF_NETWORK_AVALIALBE
		}

		public UniRateEvent(Type type) : base(type)
		{
		}
	}
}
