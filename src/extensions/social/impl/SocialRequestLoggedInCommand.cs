/*
 * Answers a REQUEST for the sign-in state by dispatching ON_REQUEST. The event carries the
 * service's Authenticated value, read at the moment the command runs.
 */
using robotlegs.bender.extensions.commandCenter.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using fenlaro.extensions.social.api;

namespace fenlaro.extensions.social.impl
{
		public class SocialRequestLoggedInCommand : ICommand
		{

				[Inject]
				public IEventDispatcher dispatcher;

				[Inject]
				public ISocialService service;

				#region ICommand implementation

				public void Execute ()
				{
						dispatcher.Dispatch (new SocialLoggedInEvent (SocialLoggedInEvent.Type.ON_REQUEST, service.Authenticated));
				}

				#endregion
		}
}
