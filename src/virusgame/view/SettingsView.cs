/*
 * Settings page whose Menu and About methods dispatch page changes to the main menu or the about
 * page. OpenURL passes the given string to Application.OpenURL.
 */
using System;
using strange.extensions.mediation.impl;
using dorlavan.extensions.pagecontroller.api;
using dorlavan.extensions.pagecontroller.api.events;
using fenlaro.virusgame.constant;
using UnityEngine;
using fenlaro.extensions.facebook.api;
using fenlaro.extensions.sound.api.view;

namespace fenlaro.virusgame.view
{
	public class SettingsView : EventView, IPageView
	{
		public void Menu()
		{
			dispatcher.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE , Pages.MAIN_MENU));
		}

		public void About()
		{
			dispatcher.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE , Pages.ABOUT));
		}
		
		public void FacebookLogin()
		{
		}
		
		public void OpenURL(string url)
		{
			Application.OpenURL(url);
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
