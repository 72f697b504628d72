/*
 * Handles page changes by loading the page prefab named after the Pages value, parenting it under
 * the context view, and passing model data to the pages that need it.
 */
using UnityEngine;
using robotlegs.bender.extensions.contextview.impl;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.commandCenter.api;
using dorlavan.extensions.pagecontroller.api.events;
using fenlaro.virusgame.view;
using fenlaro.virusgame.model;
using fenlaro.virusgame.constant;
using fenlaro.extensions.sound.api.events;

namespace fenlaro.virusgame.command {
	public class ChangePageCommand : ICommand {

		public ChangePageCommand () {
		}

		#region INJECT
		[Inject]
		public ContextView contextView { get; set; }
		#endregion

		#region INJECT
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		#endregion

		#region INJECT
		[Inject]
		public PageEvent pageEvent { get; set; }
		#endregion

		#region INJECT
		[Inject]
		public VirusGameModel model { get; set; }
		#endregion

		public void Execute () {
			Debug.Log ("Change Page Command: " + pageEvent.pageName);

			// The Pages enum name doubles as the Resources path; for example, Pages.GAME loads the
			// prefab at "GAME".
			string path = ((Pages)pageEvent.pageName).ToString ();

			GameObject loadedPrefab = Resources.Load<GameObject> (path);
			// A missing prefab yields an empty object named "<path>, not found", so the gap is
			// visible in the scene hierarchy.
			GameObject inst = loadedPrefab == null ? new GameObject (path + ", not found") : GameObject.Instantiate (loadedPrefab);

			inst.transform.SetParent ((Transform)contextView.view);

			switch ((Pages)pageEvent.pageName) {
			case Pages.GAME:
				inst.GetComponent<GameView>().SetLevelInfo(model.lastLevelInfo);
				break;
			case Pages.LEADERBOARD_SELECT:
				inst.GetComponent<LeaderboardSelectView>().SetBackPage(model.lastPageFromLeaderboard);
				break;
			default:
				// Main menu and game over record themselves as the leaderboard's return page; for
				// example, going from game over to leaderboard select gives that view the back
				// page GAME_OVER.
				switch ((Pages)pageEvent.pageName) {
				case Pages.MAIN_MENU:
					model.lastPageFromLeaderboard = Pages.MAIN_MENU;
					break;
				case Pages.GAME_OVER:
					model.lastPageFromLeaderboard = Pages.GAME_OVER;
					break;
				}
				break;
			}
		}
	}
}
