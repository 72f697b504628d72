/*
 * Tests page navigation and the services each page calls. Pages change through PageEvents on the
 * bus or through view button methods, with a short wait after each. The test then reads the shown
 * page's name with "(Clone)" removed, the root's child count, the log and view fields. Facebook
 * scores come from a JSON file named in an environment variable. The helpers pass scores through
 * the game to the game-over page, read hints as text@x and read leaderboard rows from top to
 * bottom.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using dorlavan.extensions.pagecontroller.api.events;
using fenlaro.extensions.chartboost.api;
using fenlaro.extensions.facebook.api;
using fenlaro.virusgame.constant;
using fenlaro.virusgame.events;
using fenlaro.virusgame.view;
using Object = UnityEngine.Object;

namespace FightTheVirus.Tests
{
	public class PageTests : SceneTest
	{
		string Shown
		{
			// Shown page names lose "(Clone)", but the "not found" suffix of a page with no prefab
			// is kept.
			get { return Page.Replace("(Clone)", ""); }
		}

		/// <summary>The game started and its first page live.</summary>
		void Begin()
		{
			StartGame();
			Frames(0.1f);
		}

		static void Do(Action press)
		{
			// Waits 0.1 seconds after each press so the page change has taken effect.
			press();
			Frames(0.1f);
		}

		/// <summary>
		/// The page argument only matters for CHANGE_PAGE. NEXT_PAGE and BACK_PAGE calls pass the
		/// default.
		/// </summary>
		void Send(PageEvent.Type type, Pages page = Pages.MAIN_MENU)
		{
			Do(() => Bus.Dispatch(new PageEvent(type, page)));
		}

		static string Hints()
		{
			// For example, one "+10" hint at x = -1 gives "+10@-1". With no hints the result is
			// "".
			return string.Join(" ", Object.FindObjectsOfType<TextHint>().Select(h => h.GetComponent<TextMesh>().text + "@" + h.transform.position.x));
		}

		/// <summary>From the menu through a game (which asks for the ad) to the game-over page with that score.</summary>
		GameOverView GameOver(int score)
		{
			Begin();
			Send(PageEvent.Type.CHANGE_PAGE, Pages.GAME);
			// Sets the score while the game page is open, so NEXT_PAGE carries it to the game-over
			// page.
			Bus.Dispatch(new ScoreEvent(ScoreEvent.Type.SET_SCORE, score));
			Send(PageEvent.Type.NEXT_PAGE);
			return Find<GameOverView>();
		}

		[Fact]
		public void PageEventsShowTheNamedPageRemoveTheOldOneAndGoBack()
		{
			Begin();

			Send(PageEvent.Type.CHANGE_PAGE, Pages.ABOUT);
			Assert.Equal("ABOUT", Shown);
			Assert.Null(Find<MainMenuView>());
			// The old page is removed, so root keeps one child.
			Assert.Equal(1, root.transform.childCount);
			Send(PageEvent.Type.BACK_PAGE);
			Assert.Equal("MAIN_MENU", Shown);
			Send(PageEvent.Type.NEXT_PAGE);
			Assert.Equal("INSTRUCTIONS", Shown);
		}

		[Fact]
		public void NextPageFollowsTheAddPageOrderAndAPageWithNoPrefabIsAnEmptyPage()
		{
			Begin();
			Do(Find<MainMenuView>().Shop);
			// SHOP has no prefab, so an empty page shows with this name, and the main menu is
			// still removed.
			Assert.Equal("SHOP, not found", Shown);
			Assert.Null(Find<MainMenuView>());
			Send(PageEvent.Type.BACK_PAGE);

			// NEXT_PAGE follows the order in which the pages were added, each replacing the last.
			foreach (string page in new string[] { "INSTRUCTIONS", "GAME", "GAME_OVER" })
			{
				Send(PageEvent.Type.NEXT_PAGE);
				Assert.Equal(page, Shown);
				Assert.Equal(1, root.transform.childCount);
			}
			// BACK_PAGE from GAME_OVER returns to GAME, the page before it.
			Send(PageEvent.Type.BACK_PAGE);
			Assert.Equal("GAME", Shown);
		}

		[Fact]
		public void MainMenuPlaysMusicCachesAnAdAndPlayShowsItThenTheInstructions()
		{
			Begin();
			Assert.Contains("Play music track: menu", Log);
			Assert.Contains("DidCacheInterstitial: HomeScreen", Log);

			Do(Find<MainMenuView>().PlayGame);
			Assert.Contains("Chartboost: displaying interstitial at HomeScreen", Log);
			// PlayGame first shows the ad while the menu stays. The instructions follow one second
			// later.
			Assert.Equal("MAIN_MENU", Shown);
			Frames(1);
			Assert.Equal("INSTRUCTIONS", Shown);
		}

		[Fact]
		public void ASecondPlayWithinASecondIsIgnored()
		{
			Begin();
			MainMenuView menu = Find<MainMenuView>();
			int shows = 0;
			menu.dispatcher.AddEventListener(ChartboostEvent.Type.SHOW_INTERSTITIAL, () => shows++);

			// All three calls fall within 0.5 seconds of the first, so only the first shows an ad.
			menu.PlayGame();
			menu.PlayGame();
			Frames(0.5f);
			menu.PlayGame();

			Assert.Equal(1, shows);
		}

		[Fact]
		public void MainMenuButtonsOpenTheirPagesAndLinks()
		{
			Begin();
			Find<MainMenuView>().OpenURL("http://menu.example/");
			Find<MainMenuView>().Facebook();
			Do(Find<MainMenuView>().Leaderboard);
			Assert.Equal("LEADERBOARD_SELECT", Shown);
			Do(Find<LeaderboardSelectView>().Back);
			Do(Find<MainMenuView>().Settings);
			Assert.Equal("SETTINGS", Shown);
			Assert.Contains("Open URL: http://menu.example/", Log);
			// The newline makes sure a whole line reading "Facebook" is logged, not a longer one.
			Assert.Contains("Facebook\n", Log);
		}

		[Fact]
		public void InstructionsPlayTheDemoAndContinueToTheGame()
		{
			Begin();
			Send(PageEvent.Type.NEXT_PAGE);
			InstructionsView view = Find<InstructionsView>();

			// After 1.2 seconds the demo hand is on the first cell. 0.3 seconds later the first
			// link shows a "+10" hint at x = -1.
			Frames(1.2f);
			Assert.Equal(view.cells[0].position, view.hand.position);
			Frames(0.3f);
			Assert.Equal("+10@-1", Hints());
			Assert.Same(view.cells[1], view.cells[0].GetComponent<LineConnect>().target);
			Do(view.Continue);
			Assert.Equal("GAME", Shown);
		}

		[Fact]
		public void TheInstructionsDemoLoopsWithItsHintsAndEscapeGoesBack()
		{
			Begin();
			Send(PageEvent.Type.NEXT_PAGE);
			InstructionsView view = Find<InstructionsView>();
			// The demo links cell 0 to 1 and cell 1 to 2. The last cell has no LineConnect.
			Assert.Same(view.cells[2], view.cells[1].GetComponent<LineConnect>().target);
			Assert.Null(view.cells[2].GetComponent<LineConnect>());

			// At 4.5 seconds a "+40" hint is at x = 1. At 6.7 seconds the hand is back at the
			// origin with no hints. At 8.5 seconds the loop shows "+10@-1" again.
			Frames(4.5f);
			Assert.Equal("+40@1", Hints());
			Frames(2.2f);
			Assert.Equal(Vector3.zero, view.hand.position);
			Assert.Equal("", Hints());
			Frames(1.8f);
			Assert.Equal("+10@-1", Hints());

			EngineHost.PressKey(KeyCode.Escape);
			Frames(0.1f);
			Assert.Equal("MAIN_MENU", Shown);
		}

		[Fact]
		public void GameOverShowsTheScoresAndReplaysOnceTheAdIsOver()
		{
			GameOverView view = GameOver(50);
			Assert.Equal("SCORE: 50", view.gameOverText.text);
			// With no highscore stored, 50 is shown as a new highscore.
			Assert.Equal("NEW HIGHSCORE: 50", view.highscoreText.text);
			Assert.Contains("Chartboost: displaying interstitial at GameOver", Log);

			// Replay is ignored while the ad is up, so the page stays. After one second it works.
			Do(view.Replay);
			Assert.Equal("GAME_OVER", Shown);
			Frames(1);
			Do(view.Replay);
			Assert.Equal("GAME", Shown);
		}

		[Fact]
		public void GameOverButtonsAreIgnoredWhileTheAdIsUpAndTheAdComesOncePerGame()
		{
			PlayerPrefs.SetInt("highscore", 80);
			GameOverView view = GameOver(30);
			// 30 is below the stored 80, so the plain highscore text shows.
			Assert.Equal("HIGHSCORE: 80", view.highscoreText.text);
			view.Share();
			view.Like();
			Do(view.Leaderboard);
			Do(view.MainMenu);
			Assert.Equal("GAME_OVER", Shown);
			Assert.DoesNotContain("UniRate: ", Log);
			Assert.DoesNotContain("FB: login", Log);

			Frames(1);
			view.Share();
			view.Like();
			Assert.Contains("FB: posted to feed", Log);
			Assert.Contains("UniRate: rate prompt shown", Log);
			Do(view.Leaderboard);
			Do(Find<LeaderboardSelectView>().Back);
			Assert.Equal("GAME_OVER", Shown);
			Assert.True(Find<GameOverView>().allowTouch);
			Do(Find<GameOverView>().MainMenu);
			Assert.Equal("MAIN_MENU", Shown);
			// One match splits the log in two, so the game-over ad was shown once in this game.
			Assert.Equal(2, Log.Split("About to show cached interstitial at: GameOver").Length);
		}

		[Fact]
		public void AGameOverAdThatFailsToLoadUnblocksTouchAtOnce()
		{
			Begin();
			// Asks for the game-over ad, which is not cached. Touch must still be unblocked at
			// once, so Replay works without waiting.
			Bus.Dispatch(new ShowGameOverAdEvent(ShowGameOverAdEvent.Type.SET_SHOW, true));
			Send(PageEvent.Type.CHANGE_PAGE, Pages.GAME_OVER);

			Assert.Contains("Cannot show interstitial at GameOver, not cached", Log);
			Do(Find<GameOverView>().Replay);
			Assert.Equal("GAME", Shown);
		}

		[Fact]
		public void LeaderboardSelectGoesBackToTheMainMenu()
		{
			Begin();
			Do(Find<MainMenuView>().Leaderboard);
			Do(Find<LeaderboardSelectView>().Back);
			Assert.Equal("MAIN_MENU", Shown);
		}

		[Fact]
		public void LeaderboardSelectOpensTheFacebookAndPlatformBoardsAndKeepsItsBackPage()
		{
			// Waits for the game-over ad to end before pressing Leaderboard.
			GameOverView view = GameOver(40);
			Frames(1);
			Do(view.Leaderboard);
			Find<LeaderboardSelectView>().GameCenterLeaderboard();
			Assert.Contains("PlayGames: interactive sign-in succeeded", Log);
			Assert.Contains("PlayGames: leaderboard YOUR_LEADERBOARD_ID", Log);

			Do(Find<LeaderboardSelectView>().FacebookLeaderboard);
			Assert.Equal("LEADERBOARD_FACEBOOK", Shown);
			Do(Find<LeaderboardFacebookView>().Back);
			Assert.Equal("LEADERBOARD_SELECT", Shown);
			Do(Find<LeaderboardSelectView>().Back);
			Assert.Equal("GAME_OVER", Shown);
		}

		void Scores(int count)
		{
			string file = Path.Combine(Path.GetTempPath(), "ftv-page-scores.json");
			// For a count of 2 this writes
			// [{"id":"1","name":"P1","score":10},{"id":"2","name":"P2","score":20}].
			File.WriteAllText(file, "[" + string.Join(",", Enumerable.Range(1, count).Select(i => "{\"id\":\"" + i + "\",\"name\":\"P" + i + "\",\"score\":" + i * 10 + "}")) + "]");
			Environment.SetEnvironmentVariable("FTV_FB_SCORES", file);
		}

		static string Row(Transform row)
		{
			return string.Join(" ", new string[] { "Position", "Score", "Name" }.Select(n => row.FindChild(n).GetComponent<Text>().text));
		}

		static Transform[] Rows()
		{
			// Each row is a parent of several Text objects, so Distinct keeps one per row. Sorting
			// by y, highest first, gives the rows top to bottom.
			return Object.FindObjectsOfType<Text>().Select(t => t.transform.parent).Where(r => r.name == "Row(Clone)").Distinct().OrderByDescending(r => r.position.y).ToArray();
		}

		[Fact]
		public void FacebookLeaderboardLogsInAndShowsARowPerScore()
		{
			Scores(2);
			Begin();
			Send(PageEvent.Type.CHANGE_PAGE, Pages.LEADERBOARD_FACEBOOK);
			LeaderboardFacebookView view = Find<LeaderboardFacebookView>();

			Assert.Contains("FB: login", Log);
			Transform[] rows = Rows();
			// Two scores give three rows, ranked by score, with a third "Player" row at 0 that has
			// a picture.
			Assert.Equal(new string[] { "1 20 P2", "2 10 P1", "3 0 Player" }, rows.Select(Row));
			Assert.NotNull(rows[2].FindChild("Mask").FindChild("Image").GetComponent<Image>().sprite);
			Assert.Equal(-400, view.inviteFriendsButton.anchoredPosition.y);
			Assert.Equal(1280, view.backgroundImage.GetComponent<RectTransform>().sizeDelta.y);
		}

		[Fact]
		public void TheFacebookBoardIsRebuiltOnNewScoresAndItsBackgroundIsNeverShorterThanTheScreen()
		{
			Scores(15);
			Begin();
			Send(PageEvent.Type.CHANGE_PAGE, Pages.LEADERBOARD_FACEBOOK);
			// Fifteen scores give 16 rows. Against 3 rows, the button moves by 1300, that is 100
			// per row, and the background grows past its 1280 minimum to 1900.
			Assert.Equal(-1700, Find<LeaderboardFacebookView>().inviteFriendsButton.anchoredPosition.y);
			Assert.Equal(1900, Find<LeaderboardFacebookView>().backgroundImage.GetComponent<RectTransform>().sizeDelta.y);
			Do(() => Bus.Dispatch(new FacebookScoreEvent(FacebookScoreEvent.Type.GET_SCORES)));
			Assert.Equal(16, Rows().Length);

			// An empty player setting makes the Facebook login fail after the restart.
			Environment.SetEnvironmentVariable("FTV_FB_PLAYER", "");
			Restart();
			EngineHost.SetScreenSize(1080, 2160);
			Send(PageEvent.Type.CHANGE_PAGE, Pages.LEADERBOARD_FACEBOOK);
			Assert.Contains("FB: login (publish_actions,user_friends) failed", Log);
			// On a taller screen the background's minimum height changes to 1440.
			Assert.Equal(1440, Find<LeaderboardFacebookView>().backgroundImage.GetComponent<RectTransform>().sizeDelta.y);
		}

		[Fact]
		public void SettingsAndAboutGoToTheMenuAboutBackAndLinks()
		{
			Begin();
			Do(Find<MainMenuView>().Settings);
			Find<SettingsView>().OpenURL("http://settings.example/");
			Do(Find<SettingsView>().About);
			Assert.Equal("ABOUT", Shown);
			Find<AboutView>().OpenURL("http://about.example/");
			Do(Find<AboutView>().Back);
			Assert.Equal("SETTINGS", Shown);
			// Menu from Settings goes straight to the main menu.
			Do(Find<SettingsView>().Menu);
			Assert.Equal("MAIN_MENU", Shown);
			Assert.Contains("Open URL: http://settings.example/", Log);
			Assert.Contains("Open URL: http://about.example/", Log);
		}
	}
}
