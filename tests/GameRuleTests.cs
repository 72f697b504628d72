/*
 * Tests the game rules from a player's side, on top of the GameTest helpers. Each test opens the
 * game page or restores a saved level, touches cells at screen points, waits a number of seconds
 * in frames or dispatches events on the shared bus. It then checks what the player would see or
 * keep: shown text and hints, scene objects, line colours, the timer bar, store balances and the
 * saved highscore. Several tests rely on the order of steps, such as clearing a round before
 * touching so that the next round's cells are in place.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Soomla.Store;
using fenlaro.virusgame.view;
using fenlaro.virusgame.constant;
using fenlaro.virusgame.events;
using dorlavan.extensions.pagecontroller.api.events;

namespace FightTheVirus.Tests
{
	public class GameRuleTests : GameTest
	{
		[Fact]
		public void AChainStartsWithAVirusJoinsItsColourAndAWrongColourDrawsARedLineAndEndsTheRound()
		{
			// Clears the first round first, so every later touch lands on the second round's
			// cells.
			Play();
			ClearRound();
			Cell antibody = Items.First(c => c is Antibody);

			// An antibody touched on its own does not start a chain and stays in the play list.
			Touch(antibody);
			Assert.Contains(antibody, Items);
			// Picks a colour with exactly two viruses, so the hint should read "2 Virus Combo".
			// GameTests sees 30 points after the first round, so this chain adds 40 to reach 70.
			Chain(Items.OfType<Virus>().GroupBy(v => v.id).First(g => g.Count() == 2).Key);
			Frames(1);
			Assert.Equal("Score: 70", Text("ScoreText"));
			Assert.True(Hint("2 Virus\nCombo"));
			// A virus followed by a virus of another id is a wrong link.
			Cell first = Items.First(c => c is Virus);
			Touch(first);
			Touch(Items.First(c => c is Virus && c.id != first.id));
			Frames(0.1f);

			LineConnect line = Find<LineConnect>();
			Assert.Equal(Color.red, line.Colour);
			Assert.Equal(0.7f, line.maxWidth);
			Assert.NotNull(GameObject.Find("ParticlesRed(Clone)"));
			// The save-me menu comes up only after a delay, so 0.1 seconds would be too soon and
			// 1.5 is waited.
			Frames(1.5f);
			Assert.NotNull(Find<SaveMeMenuView>());
		}

		[Fact]
		public void TheTimerTakesItsEventsFromTheBusShrinksChangesColourAndFailsTheRoundAtZero()
		{
			Play();
			ScaleTimerView timer = Find<ScaleTimerView>();
			Vector3 scale = timer.target.localScale;

			// While paused, one second passes with the bar's scale unchanged.
			Bus.Dispatch(new TimerEvent(TimerEvent.Type.PAUSE));
			Frames(1);
			Assert.Equal(scale, timer.target.localScale);
			// SET_TIME must come before START so that the countdown runs from 4 seconds.
			Bus.Dispatch(new TimerEvent(TimerEvent.Type.SET_TIME, 4));
			Bus.Dispatch(new TimerEvent(TimerEvent.Type.START));
			Frames(1);

			// After 1 of 4 seconds, 3/4 are left: the bar's x scale is 0.75, the red channel 0.25
			// and the green 0.75.
			Assert.Equal(0.75f, timer.target.localScale.x, 2);
			Color colour = timer.GetComponent<Image>().color;
			Assert.Equal(0.25f, colour.r, 2);
			Assert.Equal(0.75f, colour.g, 2);
			Assert.Null(Find<SaveMeMenuView>());
			// With 1 + 4.5 = 5.5 seconds past a 4-second timer, the bar is at 0 and the round has
			// failed.
			Frames(4.5f);
			Assert.Equal(0, timer.target.localScale.x);
			Assert.NotNull(Find<SaveMeMenuView>());
		}

		[Fact]
		public void RoundsGrowAsEachPhaseSaysAndTheFourthStepAfterAllColoursCutsTheTime()
		{
			float time = 0;
			StartGame();
			// Keeps the last SET_TIME value, which is the time the new round starts with.
			Bus.AddEventListener<TimerEvent>(TimerEvent.Type.SET_TIME, e => time = e.time);
			// round, viruses, antibodies saved; viruses, antibodies and time x 100 in the next round
			int[][] cases = { new[] { 0, 1, 1, 2, 2, 1000 }, new[] { 1, 1, 1, 1, 1, 1000 }, new[] { 2, 3, 3, 4, 3, 1000 }, new[] { 3, 3, 3, 3, 3, 950 },
				new[] { 4, 20, 6, 20, 6, 970 }, new[] { 5, 20, 6, 20, 5, 1000 }, new[] { 5, 20, 4, 20, 4, 980 } };
			foreach (int[] c in cases)
			{
				Restore(c[0], c[1], c[2]);
				ClearRound();
				// The first three numbers of each case are the saved level and are skipped. The
				// last three are compared in order with the counted viruses, antibodies and the
				// time times 100, rounded.
				Assert.Equal(c.Skip(3), new[] { Items.Count(o => o is Virus), Items.Count(o => o is Antibody), Mathf.RoundToInt(time * 100) });
			}
		}

		/// <summary>
		/// Runs at most seconds times 60 frames, so Await("1 Kills", 4) gives up after 240. It
		/// stops early as soon as a TextMesh shows exactly that hint.
		/// </summary>
		void Await(string hint, float seconds)
		{
			for (int i = 0; i < seconds * 60 && !Hint(hint); i++)
			{
				EngineHost.Frame();
			}
		}

		[Fact]
		public void ABonusRoundEndsWhenTheMicroVirusesFloatAwayOrTheTimeRunsOut()
		{
			StartGame();
			// The last argument marks the saved level as a bonus round, and chaining the mother
			// virus starts it.
			Restore(11, 3, 3, true);
			Chain(Find<MotherVirus>().id);
			// Waits 0.6 seconds so the micro viruses are in the play list before Items[0] is
			// touched.
			Frames(0.6f);
			Touch(Items[0]);

			Await("1 Kills", 4);
			Assert.True(Hint("20 Points"));
			Assert.Equal("Score: 20", Text("ScoreText"));
			// The second bonus round gets no touches, so it must end by itself with "0 Kills".
			Restore(11, 3, 3, true);
			Await("0 Kills", 9);
			Frames(2.5f);

			Assert.Null(Find<MotherVirus>());
			Assert.NotEmpty(All<Virus>());
			// Once the bonus round has ended, normal viruses are back and no save-me menu shows,
			// so it did not count as a failed round.
			Assert.Null(Find<SaveMeMenuView>());
		}

		[Fact]
		public void ItemsActOnlyInStockMorphineOnceARoundAndVirusXFromRoundFourWithStock()
		{
			StartGame();
			// The morphine balance goes from its start to one more, and taking a warrior leaves
			// none to use.
			StoreInventory.GiveItem("morphine", 1);
			StoreInventory.TakeItem("warrior", 1);
			Restore(0, 3, 3);
			FirstAidMenuView aid = Find<FirstAidMenuView>();

			// The second morphine in the same round takes nothing, so the balance ends at 1. The
			// warrior with no stock makes no WarriorAntibody.
			aid.UseMorphine();
			aid.UseMorphine();
			aid.UseWarrior();
			Assert.Equal(1, StoreInventory.GetItemBalance("morphine"));
			Assert.Null(Find<WarriorAntibody>());
			// A new round resets the time scale to 1, which lets morphine work once more.
			ClearRound();
			Assert.Equal(1, Time.timeScale);
			aid.UseMorphine();
			Assert.Equal(0.5f, Time.timeScale);
			Assert.Equal("x0", Text("CountMORPHINE"));

			// Round 3 is too early for Virus X even with 60 viruses. Round 4 still needs one in
			// stock, so after TakeItem none appears.
			Restore(3, 60, 3);
			Assert.Empty(All<VirusX>());
			StoreInventory.TakeItem("virusx", 1);
			Restore(4, 60, 3);
			Assert.Empty(All<VirusX>());
			StoreInventory.GiveItem("virusx", 1);
			Assert.Equal("x1", Text("CountVIRUS_X"));
			Restore(4, 60, 3);
			// With one in stock, round 4 spawns exactly one Virus X and uses it up, so the count
			// shows "x0".
			Assert.Single(All<VirusX>());
			Assert.Equal("x0", Text("CountVIRUS_X"));

			StoreInventory.GiveItem("warrior", 1);
			Restore(1, 1, 1);
			Find<FirstAidMenuView>().UseWarrior();
			Frames(1);
			Touch(Items.First(c => c is Virus));
			Touch(Find<WarriorAntibody>());
			// Touching a virus and then the warrior, and waiting 3.5 seconds, leaves a single
			// virus on the field.
			Frames(3.5f);
			Assert.Single(All<Virus>());
		}

		[Fact]
		public void TheLevelIsSavedSaveMeNeedsALifeAtMostThreeTimesAndRetryingOrEndingClearsItAndKeepsAHigherHighscore()
		{
			PlayerPrefs.SetInt("highscore", 1000);
			Play();
			// Takes the only life, so the first SaveMe below cannot act.
			StoreInventory.TakeItem("life", 1);
			game.Fail();
			Frames(1.5f);

			Bus.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE, Pages.GAME));
			Frames(0.1f);
			SaveMeMenuView saveMe = Find<SaveMeMenuView>();
			// Reopening GAME loads the saved level with no cells yet, behind the save-me menu. A
			// SaveMe without a life keeps the menu up.
			Assert.Empty(All<Cell>());
			saveMe.SaveMe();
			Assert.True(saveMe.gameObject.activeSelf);
			StoreInventory.GiveItem("life", 3);
			// Three lives allow three SaveMe calls, each followed by a failure. The fourth failure
			// ends the game with no life left.
			for (int i = 0; i < 3; i++)
			{
				saveMe.SaveMe();
				Find<GameView>().Fail();
				Frames(1.5f);
			}

			Assert.Equal("GAME_OVER(Clone)", Page);
			Assert.Equal(0, StoreInventory.GetItemBalance("life"));
			// The stored highscore of 1000 stays, since this game's score is lower.
			Assert.Equal(1000, PlayerPrefs.GetInt("highscore"));
			// After a game over, GAME starts a new game rather than the saved level, so there is
			// no save-me menu.
			Bus.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE, Pages.GAME));
			Frames(1);
			Assert.Null(Find<SaveMeMenuView>());
			Assert.NotEmpty(All<Virus>());

			StoreInventory.GiveItem("life", 1);
			Find<GameView>().Fail();
			Frames(1.5f);
			Find<SaveMeMenuView>().SaveMe();
			// After a retry by SaveMe, reopening GAME also starts fresh: the save is gone.
			Bus.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE, Pages.GAME));
			Frames(1);
			Assert.Null(Find<SaveMeMenuView>());
		}

		[Fact]
		public void PauseResetRestartsShowsANewHighscoreBringsBackMorphineSpeedAndTheAppPausesUnlessSaveMeIsUp()
		{
			PlayerPrefs.SetInt("highscore", 5);
			Play();
			game.TogglePause();
			Frames(0.1f);
			Find<PauseMenuView>().Reset();
			Frames(1.5f);
			// Arguments are evaluated left to right, so the old view is compared with the new one
			// assigned in the same call.
			Assert.NotSame(game, game = Find<GameView>());
			Chain(Items.First(c => c is Virus).id);
			Frames(1);
			Find<FirstAidMenuView>().UseMorphine();

			// Pausing the app shows the pause menu. Its 10 points beat the stored 5, so "NEW
			// HIGHSCORE: 10" shows.
			EngineHost.ApplicationPause(true);
			Assert.Equal("NEW HIGHSCORE: 10", Text("Highscore"));
			Assert.Equal("Score: 10", Text("Score"));
			game.TogglePause();
			// Resuming from the pause menu keeps morphine's 0.5 time scale instead of going back
			// to 1.
			Assert.Equal(0.5f, Time.timeScale);
			game.Fail();
			Frames(3);
			// Once the round has failed and save-me is up, pausing the app opens no pause menu.
			EngineHost.ApplicationPause(true);
			Assert.Null(Find<PauseMenuView>());
		}
	}
}
