/*
 * Platform social contract: authenticate, show the leaderboard, and report a score with or without
 * a leaderboard ID.
 */
namespace fenlaro.extensions.social.api
{
		public interface ISocialService
		{
				bool Authenticated { get; }

				void Authenticate ();

				void ShowLeaderboard ();

				void ReportScore (long score);

				void ReportScore (long score, string leaderboardID);
		}
}
