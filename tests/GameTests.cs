/*
 * Plays the game page by touch through shared helpers and tests the main flow. GameTest opens or
 * restores a level, reads the GameView's private items list by reflection and finds a screen point
 * on each cell that no earlier cell covers. From those it builds Touch, then Chain for one colour,
 * then ClearRound, which links colours until the log counts one more "Complete". GameTests uses
 * these to check scoring, the bonus round, store items, failure and save-me, pausing and the
 * visual effects. Helpers that read Items need game set first, by Play or Restore.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Soomla.Store;
using fenlaro.virusgame.view;
using fenlaro.virusgame.constant;
using fenlaro.virusgame.events;
using fenlaro.virusgame.vo;
using dorlavan.extensions.pagecontroller.api.events;
using Object = UnityEngine.Object;

namespace FightTheVirus.Tests
{
	/// <summary>Plays the GAME page opened by CHANGE_PAGE with touches.</summary>
	public abstract class GameTest : SceneTest
	{
		protected GameView game;

		protected void Play()
		{
			// Waits 1.5 seconds so the page and its cells are in place before any touch.
			StartGame();
			Bus.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE, Pages.GAME));
			game = Find<GameView>();
			Frames(1.5f);
		}

		protected static T[] All<T>() where T : Object
		{
			return Object.FindObjectsOfType<T>();
		}

		protected static string Text(string name)
		{
			// First throws if no Text object has that name, so asking for a hidden label fails the
			// test.
			return All<Text>().First(t => t.name == name).text;
		}

		protected static bool Hint(string text)
		{
			// Needs an exact match on the whole text, including any line breaks.
			return All<TextMesh>().Any(t => t.text == text);
		}

		/// <summary>Opens the GAME page on a saved level, as after a restart, and saves it with a life.</summary>
		protected void Restore(int round, int viruses, int antibodies, bool bonus = false)
		{
			// The extra life lets the SaveMe below restore the saved level.
			StoreInventory.GiveItem("life", 1);
			// Only round, viruses, antibodies and the bonus flag vary between calls. The other
			// values stay as given.
			Bus.Dispatch(new LevelSaveEvent(LevelSaveEvent.Type.SAVE, new LevelInfoVO(10, round, viruses, antibodies, bonus, 0, 0)));
			Bus.Dispatch(new PageEvent(PageEvent.Type.CHANGE_PAGE, Pages.GAME));
			// Takes root's last child, the page just added, rather than searching the scene for a
			// GameView.
			game = root.transform.GetChild(root.transform.childCount - 1).GetComponent<GameView>();
			Frames(0.1f);
			Find<SaveMeMenuView>().SaveMe();
			Frames(1.5f);
		}

		/// <summary>The cells the game takes touches on, in its order.</summary>
		protected List<Cell> Items
		{
			// Reads the live list on each call, so it always reflects the current GameView.
			get { return (List<Cell>)typeof(GameView).GetField("items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game); }
		}

		/// <summary>A spot on the cell that no cell of another kind before it covers.</summary>
		Vector3? Spot(Cell c)
		{
			// Tries 25 points, each x offset with each y offset in turn. The cell's centre comes
			// first and points up to 0.28 away follow.
			float[] d = { 0, -0.15f, 0.15f, -0.28f, 0.28f };
			// Only cells earlier in Items count as cover. Cells of the same id and the same kind
			// (both antibody or both not) are ignored.
			List<Cell> before = Items.TakeWhile(o => o != c).Where(o => o.id != c.id || o is Antibody != c is Antibody).ToList();
			// A point is free when no covering cell's centre is within 0.31 on both x and y. The
			// result is null when all 25 points are covered.
			return (from x in d from y in d select (Vector3?)(c.transform.position + new Vector3(x, y, 0))).FirstOrDefault(q => !before.Any(o =>
				Mathf.Abs(o.transform.position.x - q.Value.x) < 0.31f && Mathf.Abs(o.transform.position.y - q.Value.y) < 0.31f));
		}

		protected void Touch(Cell c)
		{
			// Falls back to the centre when no free spot exists, and runs one frame so the game
			// handles the touch.
			EngineHost.Touch(Camera.main.WorldToScreenPoint(Spot(c) ?? c.transform.position));
			EngineHost.Frame();
		}

		/// <summary>Links the viruses of that colour, then its antibody.</summary>
		protected void Chain(int id)
		{
			Cell v;
			// Finds the next touchable virus of that colour again after each touch. It gives up
			// after 60 touches or when no such virus is left.
			for (int i = 0; i < 60 && (v = Items.FirstOrDefault(o => o is Virus && o.id == id && Spot(o) != null)) != null; i++)
			{
				Touch(v);
			}
			// First throws if no antibody of that colour is touchable.
			Touch(Items.First(o => o is Antibody && o.id == id && Spot(o) != null));
		}

		/// <summary>Links each colour whose viruses can all be touched, till the round is won.</summary>
		protected void ClearRound()
		{
			// Rounds goes up by one when the log gains another "Complete", which ends the loop.
			int rounds = Rounds;
			for (int i = 0; i < 600 && Rounds == rounds; i++)
			{
				// Chains only a colour whose viruses all have a free spot. Otherwise it just runs
				// a frame and tries again, for at most 600 frames.
				Cell v = Items.FirstOrDefault(o => o is Virus && Items.All(u => !(u is Virus) || u.id != o.id || Spot(u) != null));
				if (v != null)
				{
					Chain(v.id);
				}
				EngineHost.Frame();
			}
			// Waits 1.5 seconds so the next round's cells are in place.
			Frames(1.5f);
		}

		protected int Rounds
		{
			// Split gives one more piece than there are matches, so a log with two "Complete"
			// lines gives 3.
			get { return Log.Split("Complete").Length; }
		}
	}

	public class GameTests : GameTest
	{
		[Fact]
		public void ARoundLinkedByTouchScoresBeatsTheHighscoreAndStartsTheNext()
		{
			// The first round scores 30, which beats the stored 15, so the highscore sound and
			// object appear.
			PlayerPrefs.SetInt("highscore", 15);
			Play();

			ClearRound();

			Assert.Equal("Score: 30", Text("ScoreText"));
			Assert.Contains("Play sound effect: highscore", Log);
			Assert.NotNull(GameObject.Find("NewHighscore(Clone)"));
			Assert.Equal(4, All<Virus>().Length);
		}

		[Fact]
		public void AfterTheTenthRoundTheMotherVirusSplitsIntoMicroVirusesThatScore20ATap()
		{
			Play();
			// Eleven cleared rounds lead to the bonus round with the mother virus.
			for (int i = 0; i < 11; i++)
			{
				ClearRound();
			}
			// Drops "Score: ", which is 7 characters, to read the number.
			int score = int.Parse(Text("ScoreText").Substring(7));

			Chain(Find<MotherVirus>().id);
			Frames(0.6f);
			Assert.Equal(20, All<MicroVirus>().Length);
			// Each touch removes a micro virus from Items, so the loop ends once all 20 are gone.
			// At 20 points each, that adds 400.
			while (Items.Count > 0)
			{
				Touch(Items[0]);
			}

			Assert.True(Hint("20 Kills") && Hint("400 Points"));
			Assert.Equal("Score: " + (score + 400), Text("ScoreText"));
			Frames(2.5f);
			Assert.Null(Find<MotherVirus>());
			Assert.NotEmpty(All<Virus>());
		}

		[Fact]
		public void MorphineSlowsTimeAndTheWarriorClearsTheFieldEachTakingOneFromTheStore()
		{
			Play();
			FirstAidMenuView firstAid = Find<FirstAidMenuView>();

			firstAid.UseMorphine();
			Assert.Equal(0.5f, Time.timeScale);
			firstAid.UseWarrior();
			Frames(1);
			Touch(Items.First(c => c is Virus));
			Touch(Find<WarriorAntibody>());
			Frames(3.5f);

			// Each item was used once, and their sum is 0, so each taken from a balance of 1.
			Assert.Equal(0, StoreInventory.GetItemBalance("morphine") + StoreInventory.GetItemBalance("warrior"));
			Assert.Equal("x0", Text("CountMORPHINE"));
			Assert.Equal("x0", Text("CountWARRIOR"));
			Assert.Contains("Play music track: morphine", Log);
			Assert.Contains("Spawning warrior", Log);
			Assert.Equal(4, All<Virus>().Length);
			// The round after the warrior starts with 4 viruses and a time scale of 1 again.
			Assert.Equal(1, Time.timeScale);
		}

		[Fact]
		public void AWrongLinkEndsTheGameSaveMeRetriesWithALifeAndEndingSubmitsTheScore()
		{
			Play();
			Chain(Items.First(c => c is Virus).id);
			Frames(1);
			Cell first = Items.First(c => c is Virus);
			Touch(first);
			Touch(Items.First(c => c is Virus && c.id != first.id));
			Frames(1.5f);
			SaveMeMenuView saveMe = Find<SaveMeMenuView>();

			saveMe.SaveMe();
			// SaveMe spent the only life and hid its menu.
			Assert.Equal(0, StoreInventory.GetItemBalance("life"));
			Assert.False(saveMe.gameObject.activeSelf);
			game.Fail();
			Frames(1.5f);
			saveMe.EndGame();

			Assert.Equal("GAME_OVER(Clone)", Page);
			Assert.Contains("Submit score command", Log);
			// The first chain scored 10, and ending the game stored it as the highscore.
			Assert.Equal(10, PlayerPrefs.GetInt("highscore"));
		}

		[Fact]
		public void PauseFreezesTheGameShowsTheScoresAndItsMenuButtonLeaves()
		{
			Play();

			Transform bar = Find<ScaleTimerView>().target;
			game.TogglePause();
			PauseMenuView pause = Find<PauseMenuView>();
			Vector3 scale = bar.localScale;
			Frames(1);

			// While paused, a whole second passes with the timer bar unchanged.
			Assert.Equal(scale, bar.localScale);
			Assert.Equal("Score: 0", Text("Score"));
			Assert.Equal("HIGHSCORE: 0", Text("Highscore"));
			game.TogglePause();
			// Resuming sets the time scale back to 1.
			Assert.Equal(1, Time.timeScale);
			pause.Menu();
			Assert.Equal("MAIN_MENU(Clone)", Page);
		}

		[Fact]
		public void BackgroundDriftsAndRecyclesGlowsPulseLinesGrowWithParticlesAndHintsGrowAndGo()
		{
			Play();
			ClearRound();
			// Picks a colour with more than one virus, so touching two of them draws a line.
			int id = Items.OfType<Virus>().GroupBy(v => v.id).First(g => g.Count() > 1).Key;
			Touch(Items.First(c => c is Virus && c.id == id));
			Touch(Items.First(c => c is Virus && c.id == id));
			LineConnect line = Find<LineConnect>();
			LineRenderer renderer = line.GetComponent<LineRenderer>();
			float length = (line.target.position - line.transform.position).magnitude;
			// Right after the second touch, the line's end lies strictly between its start and its
			// target: it is still growing.
			Assert.InRange((renderer.GetPosition(1) - line.transform.position).magnitude, 0.01f, length - 0.01f);
			Frames(0.3f);
			Assert.True(line.target.position == renderer.GetPosition(1));
			Assert.Equal(10, line.Particles.emissionRate);
			// Width is length squared times 0.15 plus 0.1, kept between 0.5 and 1. A length of 2
			// gives 0.7, and a length of 1 gives 0.25, which is raised to 0.5.
			Assert.Equal(Mathf.Clamp(length * length * 0.15f + 0.1f, 0.5f, 1), renderer.startWidth, 2);

			Chain(id);
			Frames(0.5f);
			TextHint hint = Find<TextHint>();
			// Half a second after the chain, the hint is still below full scale. 1.5 seconds later
			// it has been destroyed.
			Assert.InRange(hint.transform.localScale.x, 0, 0.99f);
			Frames(1.5f);
			// The ternary uses Unity's bool test, so a destroyed object becomes a real null for
			// Assert.Null.
			Assert.Null(hint ? hint : null);
			Assert.Null(GameObject.Find("Particles(Clone)"));

			BackgroundSprite background = new GameObject("Background").AddComponent<BackgroundSprite>();
			background.SetSprite(Resources.Load<Sprite>("Cell"));
			Transform glow = Find<GlowSprite>().transform;
			float low = 2, high = 0, y = 0;
			bool recycled = false;
			for (int i = 0; i < 720; i++)
			{
				EngineHost.Frame();
				// A drop of more than 5 in one frame counts as the background jumping back, that
				// is, recycling.
				recycled |= background.transform.position.y < y - 5;
				y = background.transform.position.y;
				// Only the first 150 frames are sampled. The glow must pulse between a scale of 1
				// and 1.15.
				low = i < 150 ? Mathf.Min(low, glow.localScale.x) : low;
				high = i < 150 ? Mathf.Max(high, glow.localScale.x) : high;
			}
			Assert.True(recycled);
			Assert.Equal(1, low, 2);
			Assert.Equal(1.15f, high, 2);
		}
	}
}
