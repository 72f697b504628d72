/*
 * Gives every test class a fresh process-wide setup and a few helpers to drive the running game.
 * The SceneTest constructor resets environment variables and sends Console output into a buffer
 * that Log exposes. It then calls Prefabs.Build, which resets EngineHost, seeds Random with 7,
 * adds a main camera and registers every page and effect asset under its path. StartGame puts
 * VirusGameContext on a new root object and runs a frame, and Restart repeats Build and StartGame
 * against the same preferences file. Bus and Page read root, so they need StartGame to have run
 * first.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using fenlaro.virusgame;
using fenlaro.virusgame.events;
using fenlaro.virusgame.view;
using fenlaro.extensions.facebook.api;
using fenlaro.extensions.social.api;
using robotlegs.bender.framework.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FightTheVirus.Tests
{
	/// <summary>
	/// Each test starts from a clean scene with fresh PlayerPrefs, a seeded Random, a camera, the
	/// prefabs the scene assets would hold, and the log captured.
	/// </summary>
	public abstract class SceneTest : IDisposable
	{
		/// <summary>
		/// Collects everything written to Console while the test runs; Log returns it, and the
		/// tests search it for expected lines.
		/// </summary>
		readonly StringWriter log = new StringWriter();
		/// <summary>
		/// Captured at construction, before SetOut swaps it, so Dispose can put the real console
		/// back.
		/// </summary>
		readonly TextWriter stdout = Console.Out;
		/// <summary>
		/// A unique temporary file for each test instance, so saved preferences never carry from
		/// one test into another; Restart keeps this same path, which is what makes it act like a
		/// relaunch.
		/// </summary>
		readonly string prefs = Path.Combine(Path.GetTempPath(), "ftv-test-" + Guid.NewGuid() + ".json");
		protected GameObject root;

		protected SceneTest()
		{
			// Pointed at this test's file before anything starts the context.
			Environment.SetEnvironmentVariable("FTV_PLAYERPREFS", prefs);
			// These two are reset on every construction because single tests overwrite them, one
			// with an empty player and one with a scores file; clearing the scores variable keeps
			// that file out of later tests.
			Environment.SetEnvironmentVariable("FTV_FB_PLAYER", "Player");
			Environment.SetEnvironmentVariable("FTV_FB_SCORES", null);
			// From here on, output goes to the buffer instead of the console.
			Console.SetOut(log);
			// Built in the constructor so that every test, even one that never calls StartGame,
			// finds the camera and the registered assets.
			Prefabs.Build();
		}

		/// <summary>
		/// xUnit calls this after each test; it restores the console and removes the preferences
		/// file.
		/// </summary>
		public void Dispose()
		{
			Console.SetOut(stdout);
			File.Delete(prefs);
		}

		/// <summary>
		/// Holds everything printed since construction, including output from earlier StartGame and
		/// Restart calls in the same test.
		/// </summary>
		protected string Log { get { return log.ToString(); } }

		/// <summary>The host's start: the scene root with VirusGameContext on it, then a frame.</summary>
		protected void StartGame()
		{
			// Stored so Bus and Page can find the context; Restart replaces it with a new object.
			root = new GameObject("Context");
			root.AddComponent<VirusGameContext>();
			EngineHost.Frame();
		}

		/// <summary>A restart of the app: a new scene, the same PlayerPrefs file.</summary>
		protected void Restart()
		{
			Prefabs.Build();
			StartGame();
		}

		protected IEventDispatcher Bus
		{
			get
			{
				// Reads the private _context field by reflection and asks its injector for the
				// event dispatcher, so tests dispatch and listen on the bus registered in that
				// context.
				FieldInfo contextField = typeof(VirusGameContext).GetField("_context", BindingFlags.NonPublic | BindingFlags.Instance);
				return ((IContext)contextField.GetValue(root.GetComponent<VirusGameContext>())).injector.GetInstance<IEventDispatcher>();
			}
		}

		/// <summary>
		/// Returns an active object of type T in the scene, or null when there is none.
		/// </summary>
		protected static T Find<T>() where T : Object
		{
			return Object.FindObjectOfType<T>();
		}

		/// <summary>The page now under the context root.</summary>
		protected string Page
		{
			// Takes the last child of the context root as the current page and gives its name;
			// with no children the result is null.
			get { return root.transform.childCount == 0 ? null : root.transform.GetChild(root.transform.childCount - 1).name; }
		}

		protected static void Tap(Component c)
		{
			// Converts the component's world position to a screen point through the camera made in
			// Build, touches there, and runs one frame so the touch is handled.
			EngineHost.Touch(Camera.main.WorldToScreenPoint(c.transform.position));
			EngineHost.Frame();
		}

		protected static void Frames(float seconds)
		{
			// Advances game time by the given number of seconds, so timed steps such as page
			// changes and ads can finish.
			EngineHost.Run(seconds);
		}
	}

	/// <summary>
	/// Builds what the page prefabs and the other prefabs would hold and registers them as the host
	/// would.
	/// </summary>
	public static class Prefabs
	{
		public static void Build()
		{
			// The host reset comes first so that objects and assets from a previous build are
			// dropped before the new ones are made.
			EngineHost.Reset();
			// A fixed seed keeps random choices in the game the same on every run.
			UnityEngine.Random.InitState(7);
			GameObject camera = new GameObject("Main Camera");
			camera.AddComponent<Camera>();
			camera.transform.position = new Vector3(0, 0, -10);

			// Effect prefabs that the game creates during play.
			GameObject hint = Asset("TextHint");
			hint.AddComponent<TextHint>();
			GameObject explosion = Asset("ExplosionSpriteSheet");
			explosion.AddComponent<SpriteRenderer>();
			explosion.AddComponent<DestroyAfter>().seconds = 0.5f;
			Asset("Particles").AddComponent<ParticleSystem>();
			Asset("ParticlesRed").AddComponent<ParticleSystem>();

			// Page assets are registered under the names the page events use, such as GAME_OVER.
			Game();
			Asset("MAIN_MENU").AddComponent<MainMenuView>();
			Instructions();
			GameOverView gameOver = Asset("GAME_OVER").AddComponent<GameOverView>();
			gameOver.gameOverText = Child(gameOver.gameObject, "Score").AddComponent<Text>();
			gameOver.highscoreText = Child(gameOver.gameObject, "Highscore").AddComponent<Text>();
			Asset("LEADERBOARD_SELECT").AddComponent<LeaderboardSelectView>();
			LeaderboardFacebook();
			Asset("SETTINGS").AddComponent<SettingsView>();
			Asset("ABOUT").AddComponent<AboutView>();
		}

		/// <summary>
		/// Creates a prefab and registers it under the same path.
		/// </summary>
		static GameObject Asset(string path)
		{
			GameObject asset = EngineHost.CreatePrefab(path);
			EngineHost.RegisterPrefab(path, asset);
			return asset;
		}

		/// <summary>
		/// Inactive children stand for parts that start hidden, such as the pause and save-me
		/// menus.
		/// </summary>
		public static GameObject Child(GameObject parent, string name, bool active = true)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform);
			child.SetActive(active);
			return child;
		}

		/// <summary>
		/// Walks up the base types until one declares the field, because GetField with these flags
		/// does not return private fields declared in a base class; this lets tests fill non-public
		/// fields.
		/// </summary>
		public static void Set(object target, string field, object value)
		{
			Type type = target.GetType();
			while (type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null)
			{
				type = type.BaseType;
			}
			type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
		}

		/// <summary>
		/// A cell prefab: a sprite of the same name loaded from Resources, a 2D collider and an
		/// animator.
		/// </summary>
		static GameObject Cell(string name)
		{
			GameObject cell = EngineHost.CreatePrefab(name);
			cell.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(name);
			cell.AddComponent<Collider2D>();
			cell.AddComponent<Animator>();
			return cell;
		}

		static void Game()
		{
			GameObject page = Asset("GAME");
			GameView view = page.AddComponent<GameView>();
			// Three virus and antibody pairs, named Virus0/Antibody0 through Virus2/Antibody2.
			view.prefabs = new GameView.VirusAntibodyPrefab[3];
			for (int i = 0; i < view.prefabs.Length; i++)
			{
				view.prefabs[i].virus = Cell("Virus" + i);
				view.prefabs[i].antibody = Cell("Antibody" + i);
			}
			view.warriorAntibodyPrefab = Cell("Warrior");
			view.virusXPrefab = Cell("VirusX");
			view.newHighscorePrefab = EngineHost.CreatePrefab("NewHighscore");
			view.tapToKillPrefab = EngineHost.CreatePrefab("TapToKill");
			view.glowSprite = Resources.Load<Sprite>("Glow");
			view.spawnPoints = new Transform[3];
			view.tubes = new Animation[3];
			// Three tubes at x = i * 2 - 2, that is -2, 0 and 2, all at y = -4; each tube is both
			// a spawn point and an animated tube.
			for (int i = 0; i < 3; i++)
			{
				GameObject tube = Child(page, "Tube" + i);
				tube.transform.localPosition = new Vector3(i * 2 - 2, -4, 0);
				view.spawnPoints[i] = tube.transform;
				view.tubes[i] = tube.AddComponent<Animation>();
			}
			view.scoreText = Child(page, "ScoreText").AddComponent<Text>();
			GameObject pause = Child(page, "PauseMenu", false);
			PauseMenuView pauseMenu = pause.AddComponent<PauseMenuView>();
			pauseMenu.scoreText = Child(pause, "Score").AddComponent<Text>();
			pauseMenu.highscoreText = Child(pause, "Highscore").AddComponent<Text>();
			// These fields are filled through Set, which also reaches non-public fields.
			Set(view, "pauseMenu", pauseMenu);
			Set(view, "firstAidView", Child(page, "FirstAid").AddComponent<FirstAidMenuView>());
			Set(view, "saveMeMenuView", Child(page, "SaveMe", false).AddComponent<SaveMeMenuView>());

			GameObject timer = Child(page, "Timer");
			timer.AddComponent<Image>();
			ScaleTimerView timerView = timer.AddComponent<ScaleTimerView>();
			timerView.target = timer.transform;
			// One counter for each inventory item type, each showing its amount after an "x"
			// prefix.
			foreach (VirusGameInventoryEvent.ItemType item in Enum.GetValues(typeof(VirusGameInventoryEvent.ItemType)))
			{
				GameObject counter = Child(page, "Count" + item);
				InventoryItemView itemView = counter.AddComponent<InventoryItemView>();
				itemView.itemType = item;
				itemView.text = counter.AddComponent<Text>();
				itemView.prependString = "x";
			}
		}

		static void Instructions()
		{
			GameObject page = Asset("INSTRUCTIONS");
			InstructionsView view = page.AddComponent<InstructionsView>();
			view.hand = Child(page, "Hand").transform;
			view.cells = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				view.cells[i] = Child(page, "Cell" + i).transform;
				// (i - 1, i) puts the three cells at (-1, 0), (0, 1) and (1, 2).
				view.cells[i].localPosition = new Vector3(i - 1, i, 0);
			}
			// Each cell's score is offset one unit up, and the scores are 10, 10 and 40 in cell
			// order.
			view.scoreOffset = new Vector3[] { Vector3.up, Vector3.up, Vector3.up };
			view.scores = new int[] { 10, 10, 40 };
		}

		static void LeaderboardFacebook()
		{
			GameObject page = Asset("LEADERBOARD_FACEBOOK");
			page.AddComponent<Canvas>();
			// A 720 by 1280 reference resolution, which matches the 720-wide row below.
			page.AddComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
			LeaderboardFacebookView view = page.AddComponent<LeaderboardFacebookView>();
			GameObject row = Child(page, "Row");
			row.AddComponent<RectTransform>().sizeDelta = new Vector2(720, 100);
			row.transform.localPosition = new Vector3(0, -100, 0);
			foreach (string text in new string[] { "Position", "Score", "Name" })
			{
				Child(row, text).AddComponent<Text>();
			}
			GameObject picture = Child(Child(row, "Mask"), "Image");
			picture.AddComponent<Image>();
			picture.AddComponent<FacebookUIImage>();
			// The row, with its Position, Score and Name texts and its masked picture, is handed
			// to the view as its entry template.
			view.prefabAndFirstInstance = row;
			GameObject invite = Child(page, "Invite");
			view.inviteFriendsButton = invite.AddComponent<RectTransform>();
			invite.AddComponent<Button>();
			GameObject background = Child(page, "Background");
			background.AddComponent<RectTransform>();
			view.backgroundImage = background.AddComponent<Image>();
		}
	}
}
