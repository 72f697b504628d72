/*
 * Configures the game when the context initializes. It registers the pages and the command that
 * builds them, maps views to mediators and events to commands, and creates the shared models. It
 * then sets up tweening and the store, grants starter items on first launch, and opens the main
 * menu last, once all the mappings it depends on are in place.
 */
using UnityEngine;
using robotlegs.bender.framework.api;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;
using robotlegs.bender.extensions.eventCommandMap.api;
using fenlaro.virusgame.view;
using fenlaro.virusgame.view.mediator;
using fenlaro.virusgame.events;
using fenlaro.virusgame.command;
using dorlavan.extensions.pagecontroller.api;
using DG.Tweening;
using fenlaro.virusgame.model;
using dorlavan.extensions.pagecontroller.api.events;
using fenlaro.virusgame.constant;
using Soomla.Store;
using fenlaro.virusgame.vo;
using fenlaro.extensions.social.api;
using fenlaro.extensions.facebook.api;

namespace fenlaro.virusgame.config {
	public class VirusGameConfig : IConfig {
		public VirusGameConfig () {
		}

		#region INJECT
		[Inject]
		public IPageControllerModel pageModel { get; set; }
		#endregion

		#region INJECT
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		#endregion

		#region INJECT
		[Inject]
		public IMediatorMap mediatorMap { get; set; }
		#endregion

		#region INJECT
		[Inject]
		public IEventCommandMap commandMap { get; set; }
		#endregion

		#region INJECT
		[Inject]
		public IInjector injector { get; set; }
		#endregion


		public void Configure () {

			// Every page change is routed to ChangePageCommand, which loads the prefab named after
			// the page.
			pageModel.SetChangePageCommand<ChangePageCommand>();
			pageModel.AddPage(Pages.MAIN_MENU);
			pageModel.AddPage(Pages.INSTRUCTIONS);
			pageModel.AddPage(Pages.GAME);
			pageModel.AddPage(Pages.GAME_OVER);
			pageModel.AddPage(Pages.LEADERBOARD_SELECT);
			pageModel.AddPage(Pages.LEADERBOARD_FACEBOOK);
			pageModel.AddPage(Pages.SETTINGS);
			pageModel.AddPage(Pages.ABOUT);
			pageModel.AddPage(Pages.SHOP);


			// Sets the default leaderboard on the game services leaderboard UI
			// https://developers.google.com/games/services/unity/unitymultiplayer#leaderboards
			(Social.Active as GooglePlayGames.PlayGamesPlatform).SetDefaultLeaderboardForUI("YOUR_LEADERBOARD_ID");

			// Mediators are attached to views of these types; the inventory mapping names an
			// interface, so views are matched by what they implement.
			mediatorMap.Map (typeof(GameOverView)).ToMediator (typeof(GameOverMediator));
			mediatorMap.Map (typeof(GameView)).ToMediator (typeof(GameMediator));
			mediatorMap.Map (typeof(LeaderboardSelectView)).ToMediator (typeof(LeaderboardSelectMediator));
			mediatorMap.Map (typeof(LeaderboardFacebookView)).ToMediator (typeof(LeaderboardFacebookMediator));
			mediatorMap.Map (typeof(MainMenuView)).ToMediator (typeof(MainMenuMediator));
			mediatorMap.Map (typeof(SettingsView)).ToMediator (typeof(SettingsMediator));
			mediatorMap.Map (typeof(AboutView)).ToMediator (typeof(AboutMediator));
			mediatorMap.Map (typeof(IVirusGameInventoryView)).ToMediator (typeof(VirusGameInventoryMediator));
			mediatorMap.Map (typeof(TimerView)).ToMediator (typeof(TimerMediator));

			// Both score request types share RequestScoreCommand, which switches on the event
			// type; likewise, both ad-flag types share ShowGameOverAdCommand.
			commandMap.Map (ScoreEvent.Type.SET_SCORE).ToCommand<SetScoreCommand> ();
			commandMap.Map (ScoreEvent.Type.REQUEST_SCORE).ToCommand<RequestScoreCommand> ();
			commandMap.Map (ScoreEvent.Type.REQUEST_HIGH_SCORE).ToCommand<RequestScoreCommand>();
			commandMap.Map (ScoreEvent.Type.SUBMIT_SCORE).ToCommand<SubmitScoreCommand> ();
			commandMap.Map (ShowGameOverAdEvent.Type.GET_SHOW).ToCommand<ShowGameOverAdCommand>();
			commandMap.Map (ShowGameOverAdEvent.Type.SET_SHOW).ToCommand<ShowGameOverAdCommand>();

			// A successful login reruns score submission, so a score earned while signed out still
			// reaches the leaderboards.
			commandMap.Map (SocialEvent.Type.ON_AUTHENTICATE_SUCCESS).ToCommand<SubmitScoreCommand> ();
			commandMap.Map (FacebookEvent.Type.ON_LOGIN_SUCCESS).ToCommand<SubmitScoreCommand>();

			commandMap.Map(VirusGameInventoryEvent.Type.USE).ToCommand<UseInventoryCommand>();
			commandMap.Map(LevelSaveEvent.Type.SAVE).ToCommand<LevelSaveInfoCommand>();

			// A single VirusGameModel and a single VirusGameInventoryModel are shared by every
			// command and view that injects them.
			injector.Map<VirusGameModel> ().AsSingleton ();
			// The true argument asks Robotlegs to build the instance immediately, so its
			// constructor subscribes to store balance changes right away.
			injector.Map<VirusGameInventoryModel> ().AsSingleton (true);

			DOTween.Init ();

			// The store is initialized before the first-launch grants below, which go through its
			// inventory.
			SoomlaStore.Initialize (new FightTheVirusStoreAssetsVO());

			string FIRST_TIME_KEY = "wodwaslfueod";

			// Only the key's presence matters; the random value stored under it is not read here,
			// so starter items are given once per install.
			if (!PlayerPrefs.HasKey (FIRST_TIME_KEY)) {
				
				StoreInventory.GiveItem("morphine", 1);
				StoreInventory.GiveItem("life", 1);
				StoreInventory.GiveItem("virusx", 1);
				StoreInventory.GiveItem("warrior", 1);

				// Random.Range with integer arguments excludes the upper bound, giving a value
				// from 1 to 99999.
				PlayerPrefs.SetInt (FIRST_TIME_KEY, UnityEngine.Random.Range (1, 100000));
			}

			dispatcher.Dispatch (new PageEvent (PageEvent.Type.CHANGE_PAGE, Pages.MAIN_MENU));
		}

		/// <summary>
		/// Removes every unit of the four items by taking each item's full current balance.
		/// </summary>
		private void TestRemoveAllItems () {
			StoreInventory.TakeItem ("morphine", StoreInventory.GetItemBalance ("morphine"));
			StoreInventory.TakeItem ("life", StoreInventory.GetItemBalance ("life"));
			StoreInventory.TakeItem ("virusx", StoreInventory.GetItemBalance ("virusx"));
			StoreInventory.TakeItem ("warrior", StoreInventory.GetItemBalance ("warrior"));
		}
	}
}
