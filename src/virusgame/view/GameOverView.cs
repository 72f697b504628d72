/*
 * Game over page: stops the music, shows one interstitial ad on the first frame, displays the
 * score and high score, and turns button presses into page, share and rating events when touches
 * are allowed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using dorlavan.extensions.pagecontroller.api;
using dorlavan.extensions.pagecontroller.api.events;
using fenlaro.extensions.tracker;
using fenlaro.extensions.unirate.api;
using fenlaro.virusgame.constant;
using fenlaro.extensions.facebook.api;
using fenlaro.extensions.unirate;
using fenlaro.extensions.reminderNotification;
using fenlaro.extensions.chartboost.api;
using fenlaro.extensions.sound.api.view;
using fenlaro.extensions.sound.api.events;

namespace fenlaro.virusgame.view {
	public class GameOverView : EventView, ISoundView, IPageView {

		public Text gameOverText;
		public Text highscoreText;
		public bool shownAd;
		public bool allowTouch = true;

		private int score;

		public GameOverView () {
		}

		protected override void Start () {
			base.Start ();
			// Until the ad has been shown, presses are ignored, because each button checks
			// allowTouch.
			if (!shownAd)
				allowTouch = false;

			dispatcher.Dispatch (new SoundEvent (SoundEvent.Type.STOP_MUSIC_TRACK));
		}

		/// <summary>
		/// Dispatches the interstitial on the first Update only; shownAd then stops later frames
		/// from requesting it again.
		/// </summary>
		void Update () {
			if (shownAd)
				return;

			dispatcher.Dispatch (new ChartboostEvent (ChartboostEvent.Type.SHOW_INTERSTITIAL, ChartboostSDK.CBLocation.GameOver));

			shownAd = true;
		}

		public void ShowHighScore (int score){
			Debug.Log ("Highscore: " + score);
			// This relies on ShowScore running first: for example, a score of 120 followed by a
			// high score of 120 shows "NEW HIGHSCORE: 120" in green, while a high score of 150
			// shows "HIGHSCORE: 150".
			if (this.score == score) {
				highscoreText.text = "NEW HIGHSCORE: " + score;
				highscoreText.color = Color.green;
			} else {
				highscoreText.text = "HIGHSCORE: " + score;
			}
		}

		public void ShowScore (int score) {
			Debug.Log ("Score: " + score);
			this.score = score;
			gameOverText.text = "SCORE: " + score;
		}

		/// <summary>
		/// Each button handler does nothing while allowTouch is false.
		/// </summary>
		public void Replay () {
			if (allowTouch)
				dispatcher.Dispatch (new PageEvent (PageEvent.Type.CHANGE_PAGE, Pages.GAME));
		}

		public void Leaderboard () {
			if (allowTouch)
				dispatcher.Dispatch (new PageEvent (PageEvent.Type.CHANGE_PAGE, Pages.LEADERBOARD_SELECT));
		}

		/// <summary>
		/// The shared message embeds the score stored by ShowScore.
		/// </summary>
		public void Share () {
			if (allowTouch)
				dispatcher.Dispatch (new FacebookPostEvent (FacebookPostEvent.Type.POST, "http://www.outbreak-game.example/", "I just scored " + score + " on fight the virus!", "Fight the Virus", "We Want You! Play Fight the Virus for FREE now!", "http://outbreak-game.example//Facebook%20Share%20icon.png"));
		}

		public void MainMenu () {
			if (allowTouch)
				dispatcher.Dispatch (new PageEvent (PageEvent.Type.CHANGE_PAGE, Pages.MAIN_MENU));
		}

		public void Like () {
			if (allowTouch)
				dispatcher.Dispatch (new UniRateEvent (UniRateEvent.Type.PROMPT_IF_NETWORK_AVALIALBE));
		}
	}
}
