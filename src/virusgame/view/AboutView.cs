/*
 * About page: Back asks the page controller for the previous page, and OpenURL opens the given URL
 * through Unity.
 */
using System;
using strange.extensions.mediation.impl;
using dorlavan.extensions.pagecontroller.api;
using dorlavan.extensions.pagecontroller.api.events;
using UnityEngine;

namespace fenlaro.virusgame.view {
	public class AboutView : EventView, IPageView {
		public AboutView () {
		}

		public void Back () {
			dispatcher.Dispatch (new PageEvent (PageEvent.Type.BACK_PAGE));
			Debug.Log ("Back page");
		}

		public void OpenURL (string url) {
			Debug.Log ("Open url: " + url);
			Application.OpenURL (url);
		}
	}
}
