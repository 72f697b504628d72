/*
 * Describes the in-app store catalog to the Soomla store through IStoreAssets. It defines four
 * single-use goods and, for each one, pack goods of 5, 12 and 20 units priced 0.69, 0.99 and 1.99
 * on the platform market. It also defines a lifetime no-ads good and one empty category. The
 * getter methods return the static instances defined here, which are built once when the type is
 * initialized and shared across calls. No virtual currencies or currency packs are defined.
 */
using Soomla.Store;
using System.Collections.Generic;

namespace fenlaro.virusgame.vo
{
  public class FightTheVirusStoreAssetsVO : IStoreAssets
  {
    /// <summary>
    /// Market product ids; the pack goods below pass these to PurchaseWithMarket.
    /// </summary>
    public const string STORE_ID_WARRIOR = "evvofen.fightthevirus.warrior";
    public const string STORE_ID_WARRIOR_PACK_5 = "evvofen.fightthevirus.warrior.pack5";
    public const string STORE_ID_WARRIOR_PACK_12 = "evvofen.fightthevirus.warrior.pack12";
    public const string STORE_ID_WARRIOR_PACK_20 = "evvofen.fightthevirus.warrior.pack20";
    public const string STORE_ID_LIFE = "evvofen.fightthevirus.life";
    public const string STORE_ID_LIFE_PACK_5 = "evvofen.fightthevirus.life.pack5";
    public const string STORE_ID_LIFE_PACK_12 = "evvofen.fightthevirus.life.pack12";
    public const string STORE_ID_LIFE_PACK_20 = "evvofen.fightthevirus.life.pack20";
    public const string STORE_ID_VIRUS_X = "evvofen.fightthevirus.virusx";
    public const string STORE_ID_VIRUS_X_PACK_5 = "evvofen.fightthevirus.virusx.pack5";
    public const string STORE_ID_VIRUS_X_PACK_12 = "evvofen.fightthevirus.virusx.pack12";
    public const string STORE_ID_VIRUS_X_PACK_20 = "evvofen.fightthevirus.virusx.pack20";
    public const string STORE_ID_MORPHINE = "evvofen.fightthevirus.morphine";
    public const string STORE_ID_MORPHINE_PACK_5 = "evvofen.fightthevirus.morphine.pack5";
    public const string STORE_ID_MORPHINE_PACK_12 = "evvofen.fightthevirus.morphine.pack12";
    public const string STORE_ID_MORPHINE_PACK_20 = "evvofen.fightthevirus.morphine.pack20";

    /// <summary>
    /// Item ids the store uses for the goods themselves. The good definitions below repeat the same
    /// values as string literals, so a change here must also be made there.
    /// VirusGameInventoryMediator reads balances by the single-item ids.
    /// </summary>
    public const string ID_WARRIOR_ITEM = "warrior";
    public const string ID_WARRIOR_ITEM_PACK_5 = "warrior-5";
    public const string ID_WARRIOR_ITEM_PACK_12 = "warrior-12";
    public const string ID_WARRIOR_ITEM_PACK_20 = "warrior-20";
    public const string ID_LIFE_ITEM = "life";
    public const string ID_LIFE_ITEM_PACK_5 = "life-5";
    public const string ID_LIFE_ITEM_PACK_12 = "life-12";
    public const string ID_LIFE_ITEM_PACK_20 = "life-20";
    public const string ID_VIRUS_X_ITEM = "virusx";
    public const string ID_VIRUS_X_ITEM_PACK_5 = "virusx-5";
    public const string ID_VIRUS_X_ITEM_PACK_12 = "virusx-12";
    public const string ID_VIRUS_X_ITEM_PACK_20 = "virusx-20";
    public const string ID_MORPHINE_ITEM = "morphine";
    public const string ID_MORPHINE_ITEM_PACK_5 = "morphine-5";
    public const string ID_MORPHINE_ITEM_PACK_12 = "morphine-12";
    public const string ID_MORPHINE_ITEM_PACK_20 = "morphine-20";

    /// <summary>
    /// Same value as the literal used for both the item id and the market product id of
    /// NO_ADS_LTVG.
    /// </summary>
    public const string NO_ADS_LIFETIME_PRODUCT_ID = "no_ads";

    /// <summary>
    /// A single-use good whose balance gameplay consumes. The last argument makes its purchase cost
    /// one unit of the item with id warrior, the same id as this good.
    /// </summary>
    public static VirtualGood GOOD_WARRIOR = new SingleUseVG(
      "Warrior",
      "When used, all viruses explode on the screen",
      "warrior",
      new PurchaseWithVirtualItem("warrior", 1)
    );

    /// <summary>
    /// A pack takes the target good's item id and a unit count first. Buying this one for 0.69 adds
    /// 5 to the warrior balance, about 0.138 per unit, against 0.99 for 12 (about 0.083) and 1.99
    /// for 20 (about 0.0995).
    /// </summary>
    public static VirtualGood GOOD_WARRIOR_PACK_5 = new SingleUsePackVG(
      "warrior",
      5,
      "10 Pack of Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "warrior-5",
      new PurchaseWithMarket(STORE_ID_WARRIOR_PACK_5, 0.69)
    );


    public static VirtualGood GOOD_WARRIOR_PACK_12 = new SingleUsePackVG(
      "warrior",
      12,
      "12 Pack of Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "warrior-12",
      new PurchaseWithMarket(STORE_ID_WARRIOR_PACK_12, 0.99)
    );

    public static VirtualGood GOOD_WARRIOR_PACK_20 = new SingleUsePackVG(
      "warrior",
      20,
      "20 Pack of Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "warrior-20",
      new PurchaseWithMarket(STORE_ID_WARRIOR_PACK_20, 1.99)
    );

    public static VirtualGood GOOD_LIFE = new SingleUseVG(
      "Life Pack",
      "Allows you to retry from the wave you died on",
      "life",
      new PurchaseWithVirtualItem("life", 1)
    );

    /// <summary>
    /// Same pattern for the life balance: 5, 12 or 20 units for 0.69, 0.99 or 1.99 through the
    /// market ids above.
    /// </summary>
    public static VirtualGood GOOD_LIFE_PACK_5 = new SingleUsePackVG(
      "life",
      5,
      "10 Pack of Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "life-5",
      new PurchaseWithMarket(STORE_ID_LIFE_PACK_5, 0.69)
    );

    public static VirtualGood GOOD_LIFE_PACK_12 = new SingleUsePackVG(
      "life",
      12,
      "12 Pack of Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "life-12",
      new PurchaseWithMarket(STORE_ID_LIFE_PACK_12, 0.99)
    );

    public static VirtualGood GOOD_LIFE_PACK_20 = new SingleUsePackVG(
      "life",
      20,
      "20 Pack of Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "life-20",
      new PurchaseWithMarket(STORE_ID_LIFE_PACK_20, 1.99)
    );

    public static VirtualGood GOOD_VIRUS_X = new SingleUseVG(
      "New Virus",
      "A new virus that gives you more points",
      "virusx",
      new PurchaseWithVirtualItem("virusx", 1)
    );

    /// <summary>
    /// Same pattern for the virusx balance, with the same three counts and prices.
    /// </summary>
    public static VirtualGood GOOD_VIRUS_X_PACK_5 = new SingleUsePackVG(
      "virusx",
      5,
      "10 Pack of Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "virusx-5",
      new PurchaseWithMarket(STORE_ID_VIRUS_X_PACK_5, 0.69)
    );

    public static VirtualGood GOOD_VIRUS_X_PACK_12 = new SingleUsePackVG(
      "virusx",
      12,
      "12 Pack of Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "virusx-12",
      new PurchaseWithMarket(STORE_ID_VIRUS_X_PACK_12, 0.99)
    );

    public static VirtualGood GOOD_VIRUS_X_PACK_20 = new SingleUsePackVG(
      "virusx",
      20,
      "20 Pack of Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "virusx-20",
      new PurchaseWithMarket(STORE_ID_VIRUS_X_PACK_20, 1.99)
    );

    public static VirtualGood GOOD_MORPHINE = new SingleUseVG(
      "Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "morphine",
      new PurchaseWithVirtualItem("morphine", 1)
    );

    /// <summary>
    /// Same pattern for the morphine balance, with the same three counts and prices.
    /// </summary>
    public static VirtualGood GOOD_MORPHINE_PACK_5 = new SingleUsePackVG(
      "morphine",
      5,
      "10 Pack of Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "morphine-5",
      new PurchaseWithMarket(STORE_ID_MORPHINE_PACK_5, 0.69)
    );


    public static VirtualGood GOOD_MORPHINE_PACK_12 = new SingleUsePackVG(
      "morphine",
      12,
      "12 Pack of Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "morphine-12",
      new PurchaseWithMarket(STORE_ID_MORPHINE_PACK_12, 0.99)
    );

    public static VirtualGood GOOD_MORPHINE_PACK_20 = new SingleUsePackVG(
      "morphine",
      20,
      "20 Pack of Morphine",
      "Slows down the timer and the movement of the antibodies and viruses in a wave",
      "morphine-20",
      new PurchaseWithMarket(STORE_ID_MORPHINE_PACK_20, 1.99)
    );

    /// <summary>
    /// Built with an empty list of good item ids, so the category GetCategories returns holds no
    /// goods.
    /// </summary>
    public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
      "General", new List<string>()
    );

    /// <summary>
    /// A lifetime good, bought once through the market for 0.99, with no_ads as both its item id
    /// and its market product id.
    /// </summary>
    public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
      "No Ads",
      "No More Ads!",
      "no_ads",
      new PurchaseWithMarket("no_ads", 0.99)
    );

    /// <summary>
    /// Returns the same catalog version, 0, on every call.
    /// </summary>
    public int GetVersion()
    {
      return 0;
    }

    /// <summary>
    /// An empty array, since the catalog has no virtual currencies; GetCurrencyPacks is empty to
    /// match.
    /// </summary>
    public VirtualCurrency[] GetCurrencies()
    {
      return new VirtualCurrency[] {};
    }

    public VirtualGood[] GetGoods()
    {
      // Lists 16 goods, the four single-use goods and their twelve packs. Each call builds a new
      // array over the same shared static instances.
      return new VirtualGood[] {
        GOOD_WARRIOR,
        GOOD_LIFE,
        GOOD_VIRUS_X,
        GOOD_MORPHINE,
        GOOD_MORPHINE_PACK_5,
        GOOD_MORPHINE_PACK_12,
        GOOD_MORPHINE_PACK_20,
        GOOD_LIFE_PACK_5,
        GOOD_LIFE_PACK_12,
        GOOD_LIFE_PACK_20,
        GOOD_VIRUS_X_PACK_5,
        GOOD_VIRUS_X_PACK_12,
        GOOD_VIRUS_X_PACK_20,
        GOOD_WARRIOR_PACK_5,
        GOOD_WARRIOR_PACK_12,
        GOOD_WARRIOR_PACK_20
      };
    }

    public VirtualCurrencyPack[] GetCurrencyPacks() {
      return new VirtualCurrencyPack[] {};
    }

    public VirtualCategory[] GetCategories() {
      return new VirtualCategory[] { GENERAL_CATEGORY };
    }
  }
}
