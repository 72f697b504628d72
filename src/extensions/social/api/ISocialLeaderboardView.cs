/*
 * An event view whose logged-in state can be set but not read.
 */
using strange.extensions.mediation.impl;

namespace fenlaro.extensions.social.api
{
		public interface ISocialLeaderboardView : IEventView
		{
				bool LoggedIn { set; }
		}
}
