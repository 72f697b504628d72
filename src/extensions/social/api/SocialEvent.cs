/*
 * Event for asking the social service to sign in and for reporting the success or failure of that
 * sign-in.
 */
using robotlegs.bender.extensions.eventDispatcher.impl;
using System;

namespace fenlaro.extensions.social.api
{
		public class SocialEvent : Event
		{
				public SocialEvent (Type type) : base(type)
				{
				}

				public enum Type{
					AUTHENTICATE,
					ON_AUTHENTICATE_SUCCESS,
					ON_AUTHENTICATE_FAIL
				}
		}
}
