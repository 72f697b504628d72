/*
 * Checks what the first start and a later restart do with reminders and starting items, relying on
 * the preferences file kept between StartGame and Restart in a test.
 */
using UnityEngine;
using Xunit;
using Soomla.Store;
using fenlaro.virusgame.view;

namespace FightTheVirus.Tests
{
	public class StartTests : SceneTest
	{
		/// <summary>
		/// One of each is given at the first start; the second test takes life away and checks that
		/// it stays at 0.
		/// </summary>
		static readonly string[] Items = { "morphine", "life", "virusx", "warrior" };

		[Fact]
		public void StartOpensTheMainMenuSchedulesRemindersAndGivesTheFirstItems()
		{
			StartGame();

			Assert.Contains("Change Page Command: MAIN_MENU", Log);
			Assert.NotNull(Find<MainMenuView>());
			// Five reminder ids are saved, comma-separated, under this key.
			Assert.Equal(5, PlayerPrefs.GetString("LocalNotificationExtension").Split(',').Length);
			foreach (string item in Items)
			{
				Assert.Equal(1, StoreInventory.GetItemBalance(item));
			}
		}

		[Fact]
		public void ASecondStartCancelsTheLastRemindersAndGivesNoItemsAgain()
		{
			StartGame();
			string ids = PlayerPrefs.GetString("LocalNotificationExtension");
			StoreInventory.TakeItem("life", 1);

			Restart();

			foreach (string id in ids.Split(','))
			{
				Assert.Contains("Canceling item: " + id, Log);
			}
			// The restart cancels every saved id and saves a new set in their place.
			Assert.DoesNotContain(ids, PlayerPrefs.GetString("LocalNotificationExtension"));
			Assert.Equal(0, StoreInventory.GetItemBalance("life"));
			Assert.Equal(1, StoreInventory.GetItemBalance("warrior"));
		}
	}
}
