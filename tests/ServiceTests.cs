/*
 * Integration tests for the services the game reaches through its event bus: both leaderboards,
 * Facebook login, sharing and score lists, interstitial ads, the item store, sound, link opening
 * and the rating prompt. Each test starts the game, then dispatches events on Bus or clicks views
 * built by Make, and asserts on PlayerPrefs, the service singletons and the captured log. Private
 * helpers build sign-in buttons with their sprites, open the game-over page, read a button's
 * sprite name, count matches in the log and read back the stored Facebook scores as text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ChartboostSDK;
using GooglePlayGames;
using Soomla.Store;
using dorlavan.extensions.pagecontroller.api.events;
using fenlaro.virusgame.constant;
using fenlaro.virusgame.events;
using fenlaro.virusgame.view;
using fenlaro.extensions.chartboost.api;
using fenlaro.extensions.facebook.api;
using fenlaro.extensions.social.api;
using fenlaro.extensions.sound.api.events;

namespace FightTheVirus.Tests
{
	public class ServiceTests : SceneTest
	{
		const string Board = "YOUR_LEADERBOARD_ID";
		/// <summary>
		/// The log line for a score posted to Facebook; counting it shows how many submissions
		/// actually reached the API.
		/// </summary>
		const string Posted = "FB: POST /me/scores -> ok";
		/// <summary>
		/// Names of sprite fields on each button; Make fills them with Resources sprites of the
		/// same name, so Sprite() can tell by name which one the button's Image shows.
		/// </summary>
		static readonly string[] FacebookSprites = { "logInSprite", "logOutSprite" };
		static readonly string[] SocialSprites = { "loggedOutGraphic", "loggingInGraphic", "loggedInGraphic" };

		[Fact]
		public void AScoreIsKeptAndReportedToBothLeaderboardsWhenSignedIn()
		{
			StartGame();
			// Signing in to both services before the score arrives lets the score reach both at
			// once.
			Bus.Dispatch(new SocialEvent(SocialEvent.Type.AUTHENTICATE));
			Bus.Dispatch(new FacebookEvent(FacebookEvent.Type.LOGIN));

			Bus.Dispatch(new ScoreEvent(ScoreEvent.Type.SET_SCORE, 150));

			Assert.Equal(150, PlayerPrefs.GetInt("highscore"));
			Assert.Equal(150, PlayGamesPlatform.Instance.GetScores(Board)[0]);
			Assert.Contains("\"score\":150", FacebookScores());
		}

		[Fact]
		public void OnlyAHigherScoreIsKeptAndASignInOrLoginSubmitsTheScoreAgain()
		{
			StartGame();
			Bus.Dispatch(new ScoreEvent(ScoreEvent.Type.SET_SCORE, 150));
			// A lower score after 150, so the stored highscore stays 150.
			Bus.Dispatch(new ScoreEvent(ScoreEvent.Type.SET_SCORE, 90));

			Assert.Equal(150, PlayerPrefs.GetInt("highscore"));
			Assert.DoesNotContain("PlayGames: report", Log);
			Assert.DoesNotContain("Submit score:", Log);
			Bus.Dispatch(new SocialEvent(SocialEvent.Type.AUTHENTICATE));
			// Signing in submits 90, the last score set, not the 150 highscore.
			Assert.Equal(new long[] { 90 }, PlayGamesPlatform.Instance.GetScores(Board));
			Bus.Dispatch(new FacebookEvent(FacebookEvent.Type.LOGIN));
			Assert.Contains("\"score\":90", FacebookScores());
		}

		[Fact]
		public void TheLoginButtonsSignInAndOpenThePlatformLeaderboard()
		{
			StartGame();
			FacebookLoginImageView facebook = Make<FacebookLoginImageView>(FacebookSprites);
			LeaderboardUIButton social = Make<LeaderboardUIButton>(SocialSprites);

			facebook.GetComponent<Button>().onClick.Invoke();
			social.GetComponent<Button>().onClick.Invoke();

			Assert.True(FB.IsLoggedIn);
			Assert.Equal("logOutSprite", Sprite(facebook));
			Assert.Equal("loggedInGraphic", Sprite(social));
			Assert.Contains("PlayGames: leaderboard " + Board, Log);
		}

		[Fact]
		public void TheFacebookButtonShowsTheSessionAtStartAndAClickLogsOut()
		{
			StartGame();
			Bus.Dispatch(new FacebookEvent(FacebookEvent.Type.LOGIN));
			FacebookLoginImageView view = Make<FacebookLoginImageView>(FacebookSprites);
			Assert.Equal("logOutSprite", Sprite(view));

			view.GetComponent<Button>().onClick.Invoke();

			Assert.False(FB.IsLoggedIn);
			Assert.Equal("logInSprite", Sprite(view));
		}

		[Fact]
		public void TheLeaderboardButtonSignsInFirstAndTheSilentSignInWorksOnlyAfterThat()
		{
			StartGame();
			Assert.Contains("PlayGames: silent sign-in failed", Log);
			LeaderboardUIButton button = null;
			string seen = null;
			// The lambda reads button only when the event fires, so assigning it afterwards works;
			// this captures the sprite shown while sign-in is still in progress.
			Bus.AddEventListener(SocialLoggedInEvent.Type.UPDATED, () => seen = Sprite(button));
			button = Make<LeaderboardUIButton>(SocialSprites);
			Assert.Equal("loggedOutGraphic", Sprite(button));

			button.GetComponent<Button>().onClick.Invoke();
			Assert.Equal("loggingInGraphic", seen);
			Assert.Equal("loggedInGraphic", Sprite(button));
			Assert.Equal(1, Count("PlayGames: leaderboard"));
			// A second click opens the leaderboard again, but the interactive sign-in still
			// happens only once.
			button.GetComponent<Button>().onClick.Invoke();
			Assert.Equal(2, Count("PlayGames: leaderboard"));
			Assert.Equal(1, Count("PlayGames: interactive"));

			// The same preferences file is used, so the earlier sign-in lets the silent sign-in
			// succeed; Log still holds the earlier failure line as well.
			Restart();
			Assert.Contains("PlayGames: silent sign-in succeeded", Log);
			Assert.Equal("loggedInGraphic", Sprite(Make<LeaderboardUIButton>(SocialSprites)));
		}

		[Fact]
		public void ShareFromTheGameOverPageLogsInFirstAndPostsTheScore()
		{
			StartGame();
			// FB is static, so posts left by earlier tests are cleared first.
			FB.Posts.Clear();
			Bus.Dispatch(new ScoreEvent(ScoreEvent.Type.SET_SCORE, 70));
			GameOverView view = GameOver();

			view.Share();

			Assert.True(FB.IsLoggedIn);
			Assert.Equal("I just scored 70 on fight the virus!", Assert.Single(FB.Posts).LinkName);
			// Each share posts again; the count grows to 2.
			view.Share();
			Assert.Equal(2, FB.Posts.Count);
		}

		[Fact]
		public void FacebookPostsAScoreOnlyAboveAStoredOneItCanReadAndReportsEachSubmissionOnce()
		{
			StartGame();
			int successes = 0;
			Bus.AddEventListener(FacebookScoreEvent.Type.ON_SUBMIT_SCORE_SUCCESS, () => successes++);
			Bus.Dispatch(new FacebookEvent(FacebookEvent.Type.LOGIN));
			// Login by itself submits a score: one post, one success.
			Assert.Equal(1, Count(Posted));
			Assert.Equal(1, successes);
			// A score of 0 is not above the stored one, so nothing is posted, but a success is
			// still reported.
			Bus.Dispatch(new FacebookScoreEvent(FacebookScoreEvent.Type.SUBMIT_SCORE, 0));
			Assert.Equal(1, Count(Posted));
			Bus.Dispatch(new FacebookScoreEvent(FacebookScoreEvent.Type.SUBMIT_SCORE, 120));
			Assert.Equal(2, Count(Posted));

			// Stores 3000000000 directly, a value beyond int's range; the 150 submission is then
			// expected to post nothing and to leave that value stored.
			FB.API("me/scores", Facebook.HttpMethod.POST, null, new Dictionary<string, string> { { "score", "3000000000" } });
			Bus.Dispatch(new FacebookScoreEvent(FacebookScoreEvent.Type.SUBMIT_SCORE, 150));

			Assert.Equal(2, Count(Posted));
			// Successes trace as 1 for login, 2 for the 0, 3 for the 120 and 4 for the 150, while
			// posts stop at 2.
			Assert.Equal(4, successes);
			Assert.Contains("\"score\":3000000000", FacebookScores());
		}

		[Fact]
		public void FetchingScoresLogsInFirstAndBringsTheListOnce()
		{
			string file = Path.Combine(Path.GetTempPath(), "ftv-service-scores.json");
			// Set before StartGame; the next test's constructor clears the variable again.
			File.WriteAllText(file, "[{\"id\":\"7\",\"name\":\"Ann\",\"score\":300},{\"id\":\"8\",\"name\":\"Bob\",\"score\":200}]");
			Environment.SetEnvironmentVariable("FTV_FB_SCORES", file);
			StartGame();
			List<string> lists = new List<string>();
			Bus.AddEventListener<FacebookScoreEvent>(FacebookScoreEvent.Type.ON_GET_SCORES_SUCCESS, e => lists.Add(string.Join(", ", e.Scores.ConvertAll(s => s.name + " " + s.score + " " + s.id))));

			// Asked for while logged out; the list comes only after the later login, and only
			// once, with the signed-in player added after the file's entries with score 0.
			Bus.Dispatch(new FacebookScoreEvent(FacebookScoreEvent.Type.GET_SCORES));
			Bus.Dispatch(new FacebookEvent(FacebookEvent.Type.LOGIN));

			Assert.Equal("Ann 300 7, Bob 200 8, Player 0 10001", Assert.Single(lists));
		}

		[Fact]
		public void AFailedLoginIsReportedAndStopsTheFetchAndThePost()
		{
			// An empty player makes the logins in this test fail until the value is restored.
			Environment.SetEnvironmentVariable("FTV_FB_PLAYER", "");
			StartGame();
			int fails = 0;
			Bus.AddEventListener(FacebookEvent.Type.ON_LOGIN_FAIL, () => fails++);

			Bus.Dispatch(new FacebookScoreEvent(FacebookScoreEvent.Type.GET_SCORES));
			Bus.Dispatch(new FacebookPostEvent(FacebookPostEvent.Type.POST, "http://example.org/"));
			Environment.SetEnvironmentVariable("FTV_FB_PLAYER", "Player");
			// FB is initialized again after the player is restored, so the LOGIN below succeeds.
			FB.Init(null);
			Bus.Dispatch(new FacebookEvent(FacebookEvent.Type.LOGIN));

			// One failure each for the fetch and the post, and neither the scores request nor the
			// post went out afterwards.
			Assert.Equal(2, fails);
			Assert.True(FB.IsLoggedIn);
			Assert.DoesNotContain(FB.AppId + "/scores", Log);
			Assert.DoesNotContain("FB: posted", Log);
		}

		[Fact]
		public void TheMenuAdIsCachedThenShownAndDismissed()
		{
			StartGame();
			// Gives the menu time to cache the home-screen ad before play starts.
			Frames(0.1f);

			Find<MainMenuView>().PlayGame();
			// Long enough for the ad to be displayed and dismissed.
			Frames(1.5f);

			foreach (string report in new[] { "Cache", "Display", "Dismiss" })
			{
				Assert.Contains("Did" + report + "Interstitial: HomeScreen", Log);
			}
		}

		[Fact]
		public void ShowingAnUncachedAdReportsALoadFailureWithTheInternalError()
		{
			StartGame();
			ChartboostEvent failure = null;
			Bus.AddEventListener<ChartboostEvent>(ChartboostEvent.Type.ON_FAIL_TO_LOAD_INTERSTITIAL, e => failure = e);
			// Turns on the game-over ad while none is cached; opening the page must report the
			// load failure and still allow touch.
			Bus.Dispatch(new ShowGameOverAdEvent(ShowGameOverAdEvent.Type.SET_SHOW, true));

			GameOverView view = GameOver();

			Assert.Equal(CBLocation.GameOver, failure.Location);
			Assert.Equal(CBImpressionError.Internal, failure.Error);
			Assert.DoesNotContain("Chartboost: no ad cached", Log);
			Assert.True(view.allowTouch);
		}

		[Fact]
		public void UsingAnItemLowersItsBalanceNeverBelowZeroAndTheModelReportsIt()
		{
			StartGame();
			Assert.Contains("Store initialized with 16 goods", Log);
			List<string> changes = new List<string>();
			Bus.AddEventListener<VirusGameInventoryEvent>(VirusGameInventoryEvent.Type.CHANGED, e => changes.Add(e.itemType + " " + e.amount));

			// Two uses of morphine against the starting balance of 1: the first takes it to 0, the
			// second changes nothing, so only one CHANGED event is seen.
			for (int i = 0; i < 2; i++)
			{
				Bus.Dispatch(new VirusGameInventoryEvent(VirusGameInventoryEvent.Type.USE, VirusGameInventoryEvent.ItemType.MORPHINE, 1));
			}

			Assert.Equal(0, StoreInventory.GetItemBalance("morphine"));
			Assert.Equal(new[] { "MORPHINE 0" }, changes);
		}

		[Fact]
		public void TheColliderLinkClicksAndOpensItsUrl()
		{
			StartGame();
			ColliderButtonLink link = Prefabs.Child(root, "Link").AddComponent<ColliderButtonLink>();
			link.gameObject.AddComponent<Collider2D>();
			Prefabs.Set(link, "url", "http://example.org/");
			// A frame runs before the click so the new link component has started.
			EngineHost.Frame();

			EngineHost.Click(Camera.main.WorldToScreenPoint(link.transform.position));
			EngineHost.Frame();

			Assert.Equal(1, Count("Play sound effect: button at pitch 1"));
			Assert.Contains("Open URL: http://example.org/", Log);
		}

		[Fact]
		public void SoundViewsPlayEffectsAtTheirPitchAndReplaceOrStopTheMusic()
		{
			StartGame();
			Frames(0.1f);
			MainMenuView menu = Find<MainMenuView>();
			AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
			// The looping source carries the music and the other source carries the effects;
			// exactly two are expected.
			AudioSource music = Array.Find(sources, s => s.loop), effects = Array.Find(sources, s => !s.loop);
			Assert.Equal("menu", music.clip.name);

			menu.dispatcher.Dispatch(new SoundEvent(SoundEvent.Type.PLAY_SOUND_EFFECT, "tap", 0.75f));
			menu.dispatcher.Dispatch(new SoundEvent(SoundEvent.Type.PLAY_MUSIC_TRACK, "game"));

			Assert.Equal(1, Count("Play sound effect: tap at pitch 0.75"));
			Assert.Equal(0.75f, effects.pitch);
			Assert.Equal("game", music.clip.name);
			Assert.True(music.isPlaying);
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<AudioSource>().Length);
			// Opening the game-over page stops the music.
			GameOver();
			Assert.False(music.isPlaying);
		}

		[Fact]
		public void LikePromptsForARatingOnlyWhenTheNetworkIsReachable()
		{
			StartGame();
			GameOverView view = GameOver();

			// One Like while reachable and one after the network goes away; only the first
			// prompts.
			view.Like();
			EngineHost.SetInternetReachability(NetworkReachability.NotReachable);
			view.Like();

			Assert.Equal(1, UniRate.Instance.PromptCount);
			Assert.Contains("UniRate: no network, rate prompt skipped", Log);
		}

		/// <summary>
		/// Builds a button under the context root with a Button, the view T and each named sprite
		/// field loaded from Resources, then runs a frame so the view starts and shows its initial
		/// sprite.
		/// </summary>
		T Make<T>(string[] sprites) where T : Component
		{
			GameObject button = Prefabs.Child(root, typeof(T).Name);
			button.AddComponent<Button>();
			T view = button.AddComponent<T>();
			foreach (string sprite in sprites)
			{
				Prefabs.Set(view, sprite, Resources.Load<Sprite>(sprite));
			}
			EngineHost.Frame();
			return view;
		}

		GameOverView GameOver()
		{
			// Changes the page through the bus and waits 0.1 s for it to appear before finding its
			// view.
			Bus.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE, Pages.GAME_OVER));
			Frames(0.1f);
			return Find<GameOverView>();
		}

		static string Sprite(Component view)
		{
			return view.GetComponent<Image>().sprite.name;
		}

		int Count(string text)
		{
			// n matches split the log into n + 1 pieces, so two matches give three parts and a
			// count of 2.
			return Log.Split(text).Length - 1;
		}

		static string FacebookScores()
		{
			string text = null;
			// text is set inside the callback, so it is only returned if the callback ran before
			// API returned; otherwise the result is null.
			FB.API("me/scores", Facebook.HttpMethod.GET, result => text = result.Text);
			return text;
		}
	}
}
