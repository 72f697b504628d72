/*
 * Lets the player pick the Facebook leaderboard page or the platform social leaderboard, or go
 * back to the page set through SetBackPage. The social leaderboard is opened by dispatching an
 * event, not by changing page.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using dorlavan.extensions.pagecontroller.api;
using dorlavan.extensions.pagecontroller.api.events;
using fenlaro.virusgame.constant;
using fenlaro.extensions.social.api;

namespace fenlaro.virusgame.view
{
	public class LeaderboardSelectView : EventView, IPageView
	{
		Pages backPage;
		
		public void SetBackPage(Pages page)
		{
			backPage = page;
		}
		
		public void Back()
		{
			// Returns to whichever page SetBackPage last stored, so it needs to be called before
			// Back.
			dispatcher.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE, backPage));
		}
		
		public void FacebookLeaderboard()
		{
			dispatcher.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE, Pages.LEADERBOARD_FACEBOOK));
		}

		public void GameCenterLeaderboard()
		{
			dispatcher.Dispatch(new SocialLeaderboardEvent(SocialLeaderboardEvent.Type.SHOW_LEADERBOARD));
		}
		
		#region IPageView implementation
		
		GameObject IPageView.gameObject
		{
			get
			{
				return gameObject;
			}
		}
		
		#endregion
	}
}
