/*
 * An event view that can be told whether the player is logged in.
 */
using strange.extensions.mediation.impl;

namespace fenlaro.extensions.facebook.api
{
	public interface IFacebookLoginView : IEventView
	{
		void SetLoggedIn(bool loggedIn);
	}
}
