/*
 * Holds shared game state: the current score, the navigation and ad flags, and the last level are
 * kept in memory, while the high score and the sound settings persist in PlayerPrefs.
 */
using UnityEngine;
using fenlaro.virusgame.view;
using dorlavan.extensions.pagecontroller.api;
using fenlaro.virusgame.constant;
using fenlaro.virusgame.vo;

namespace fenlaro.virusgame.model {
	public class VirusGameModel {

		public int score;
		private int _highscore;
		public Pages lastPageFromLeaderboard;
		public bool showGameOverAd;
		public LevelInfoVO lastLevelInfo;

		public VirusGameModel ()	{
		}

		public int Highscore {
			get {
				return PlayerPrefs.GetInt ("highscore", 0);
			}

			set {
				PlayerPrefs.SetInt ("highscore", value);
			}
		}

		public bool SoundOn {
			get {
				// Defaults to 1, so sound starts on; any non-zero stored value reads as on.
				return (PlayerPrefs.GetInt ("soundon", 1) == 0 ? false : true);
			}

			set {
				PlayerPrefs.SetInt ("soundon", value ? 1 : 0);
			}
		}

		public bool MusicOn {
			get {
				return (PlayerPrefs.GetInt ("musicon", 1) == 0 ? false : true);
			}

			set {
				PlayerPrefs.SetInt ("musicon", value ? 1 : 0);
			}
		}
	}
}
