/*
 * Event for showing the leaderboard, reporting a score and reporting that report's outcome; it
 * carries an optional score and leaderboard id.
 */
using System;
using robotlegs.bender.extensions.eventDispatcher.impl;

namespace fenlaro.extensions.social.api
{
		public class SocialLeaderboardEvent : Event
		{
				/// <summary>
				/// Left null and 0 when a constructor does not set them; a null id makes
				/// SocialLeaderboardCommand report to the default leaderboard.
				/// </summary>
				string _leaderboardID;
				long _score;

				public SocialLeaderboardEvent (Type type) : base(type)
				{
				}

				public SocialLeaderboardEvent (Type type, string leaderboardID) : base(type)
				{
					_leaderboardID = leaderboardID;
				}

				public SocialLeaderboardEvent (Type type, long score, string leaderboardID) : base(type)
				{
						_score = score;
						_leaderboardID = leaderboardID;
				}

				public SocialLeaderboardEvent (Type type, long score) : base(type)
				{
						_score = score;
				}

				public string LeaderboardID {
						get {
								return _leaderboardID;
						}
				}

				public long Score {
						get {
								return _score;
						}
				}

				public enum Type
				{
						SHOW_LEADERBOARD,
						REPORT_SCORE,
						ON_REPORT_SCORE,
						ON_FAIL_REPORT_SCORE
				}
		}
}
