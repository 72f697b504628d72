/*
 * Facebook contract: set up, log in and out, post to the wall with empty-string defaults, and
 * submit or fetch scores.
 */
namespace fenlaro.extensions.facebook.api
{
	public interface IFacebookService
	{
		bool IsLoggedIn { get; }

		void Init();

		void Login();

		void Logout();

		void PostToWall(string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "");

		void SubmitScore(int score);

		void GetScores();
	}
}
