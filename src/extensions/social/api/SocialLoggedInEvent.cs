/*
 * Event that asks for or carries the sign-in state: REQUEST asks, ON_REQUEST answers, and UPDATED
 * follows each authentication attempt.
 */
using System;
using robotlegs.bender.extensions.eventDispatcher.impl;

namespace fenlaro.extensions.social.api
{
		public class SocialLoggedInEvent : Event
		{
				bool _loggedIn;

				/// <summary>
				/// LoggedIn reads false when the event is built without a flag.
				/// </summary>
				public SocialLoggedInEvent (Type type) : base(type)
				{
				}

				public SocialLoggedInEvent (Type type, bool loggedIn) : base(type)
				{
						_loggedIn = loggedIn;
				}

				public bool LoggedIn {
						get {
								return _loggedIn;
						}
				}

				public enum Type
				{
						UPDATED,
						REQUEST,
						ON_REQUEST
				}
		}
}
