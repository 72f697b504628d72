/*
 * Runs the main menu. On start it plays the menu music track and caches a home-screen Chartboost
 * interstitial. Settings, Leaderboard and Shop dispatch page changes, and OpenURL opens a link.
 * PlayGame shows the cached interstitial and dispatches no page event itself.
 */
using System;
using strange.extensions.mediation.impl;
using dorlavan.extensions.pagecontroller.api;
using dorlavan.extensions.pagecontroller.api.events;
using fenlaro.virusgame.constant;
using UnityEngine;
using fenlaro.extensions.sound.api.view;
using fenlaro.extensions.sound.api.events;
using fenlaro.extensions.chartboost.api;
using ChartboostSDK;


namespace fenlaro.virusgame.view
{
	public class MainMenuView : EventView, IPageView, ISoundView
	{
		/// <summary>
		/// Starts at 10 so the first PlayGame call goes through; Update adds the elapsed time every
		/// frame.
		/// </summary>
		private float playGameTimer = 10f;

		protected override void Start()
		{
			base.Start();

			dispatcher.Dispatch(new SoundEvent(SoundEvent.Type.PLAY_MUSIC_TRACK, "menu"));
			dispatcher.Dispatch(new ChartboostEvent(ChartboostEvent.Type.CACHE_INTERSTITIAL, CBLocation.HomeScreen));
		}

		public void PlayGame()
		{
			// Ignores calls within one second of the last accepted one: a second tap 0.4 s later
			// finds the timer at 0.4 and returns.
			if(playGameTimer < 1)
			{
				return;
			}

			playGameTimer = 0;

			dispatcher.Dispatch(new ChartboostEvent(ChartboostEvent.Type.SHOW_INTERSTITIAL, CBLocation.HomeScreen));
		}

		private void Update()
		{
			playGameTimer += Time.deltaTime;
		}
		
		public void Settings()
		{
			dispatcher.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE , Pages.SETTINGS));
		}

		public void Leaderboard()
		{
			dispatcher.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE , Pages.LEADERBOARD_SELECT));
		}

		public void Shop()
		{
			dispatcher.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE , Pages.SHOP));
		}

		public void Facebook()
		{
			Debug.Log("Facebook");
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
