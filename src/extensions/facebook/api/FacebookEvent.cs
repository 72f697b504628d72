/*
 * Payload-free event for login and logout requests and their success and failure results.
 */
using robotlegs.bender.extensions.eventDispatcher.impl;

namespace fenlaro.extensions.facebook.api
{
	public class FacebookEvent : Event
	{
		public FacebookEvent (Type type) : base (type)
		{
		}

		public enum Type
		{
			LOGIN,
			LOGOUT,
			ON_LOGIN_SUCCESS,
			ON_LOGIN_FAIL
		}
	}
}
