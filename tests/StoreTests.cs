/*
 * Tests the store's tabs and tiles, purchases through BillingClient, the stone window, the piggy
 * bank and the reward popup. Each test boots past the tutorials and may edit the user and store
 * profiles while scene 1 is up. BootMenu records how many errors were logged by then, and
 * NoNewErrors checks only later errors, ignoring NotImplementedException. Tests call
 * BillingClient.PayNext before a tap that should be paid; without it the product ID is still
 * requested but nothing is granted.
 */
using System;
using System.Linq;
using GooglePlayBilling;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Set at the end of BootMenu, so errors logged during boot do not count against the store
    /// tests.
    /// </summary>
    int errorsBefore;

    /// <summary>Starts on the main menu past the tutorial; the profile is changed before it loads.</summary>
    void BootMenu(Action<UserProfiles> profile = null, Action<StoreProfile> store = null)
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(1, 1);
        profile?.Invoke(Profile);
        store?.Invoke(GameContext.Instance.GetStoreProfiles());
        WaitForScene(2);
        Engine.Frame();
        errorsBefore = Engine.Errors.Count;
    }

    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();

    static StoreProfile Store => GameContext.Instance.GetStoreProfiles();

    static bool Shown(string name) => GameObject.Find(name) != null;

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>What the store's paths threw since the boot; other issues' unwritten members are left out.</summary>
    void NoNewErrors() => Assert.DoesNotContain(Engine.Errors.Skip(errorsBefore), e => !(e is NotImplementedException));

    [Fact]
    public void TabsSwitchViewsAndTilesShowTheirItems()
    {
        // isGold2Sold belongs to GoldPack499, which then loses its bonus marks.
        BootMenu(store: s => s.isGold2Sold = 1);
        Run("tap store/button");
        Assert.True(Shown("goldView") && !Shown("diamondView") && !Shown("packsView"));
        Assert.True(Shown("goldTab/selected") && Shown("diamondTab/normal") && !Shown("goldTab/normal"));
        Assert.Equal("300", Text("GoldPack199/amount"));
        Assert.Equal("$1.99", Text("GoldPack199/buy/price"));
        // An unsold pack shows a first-buy bonus equal to its base amount.
        Assert.Equal("+300Free", Text("GoldPack199/extra"));
        Assert.True(Shown("GoldPack199/hot") && Shown("GoldPack1699/tag/bestPrice"));
        // A pack bought once has no first-purchase bonus left.
        Assert.False(Shown("GoldPack499/hot") || Shown("GoldPack499/extra"));

        Run("tap diamondTab/button");
        Assert.True(Shown("diamondView") && !Shown("goldView") && Shown("diamondTab/selected") && Shown("goldTab/normal"));
        Assert.Equal("125", Text("diamondPack999/amount"));
        Assert.Equal("$16.99", Text("diamondPack1699/buy/price"));

        Run("tap packsTab/button");
        Engine.Frame();
        Assert.True(Shown("packsView") && !Shown("diamondView") && Shown("packsTab/selected"));
        var tiles = GameObject.Find("packsView/Content").transform;
        // The order of the tiles in the packs view, compared by each tile's goodsID.
        Assert.Equal(new[] { "NovicePack199", "ExtraValuePack2999", "skillPack199", "Stamina699", "GrowPack999", "LuxuryPack1699" },
            tiles.Cast<Transform>().Select(t => t.GetComponent<StoreBagsItemCtr>().goodsID.ToString()));
        Assert.Equal("2000", Text("NovicePack199(Clone)/coin"));
        Assert.Equal("200", Text("ExtraValuePack2999(Clone)/green"));
        Assert.Equal("$29.99", Text("ExtraValuePack2999(Clone)/buy/button/price"));
        Assert.True(Shown("ExtraValuePack2999(Clone)/Discount") && !Shown("GrowPack999(Clone)/Discount"));
        // The luxury pack takes the novice pack's place once that is sold.
        Assert.True(GameObject.Find("NovicePack199(Clone)/buy/button").GetComponent<Button>().interactable);
        // While the novice pack is unsold, its buy button works and the luxury pack's does not.
        Assert.False(GameObject.Find("LuxuryPack1699(Clone)/buy/button").GetComponent<Button>().interactable);

        // The top bar's diamond button opens the store on the diamond tab.
        Run("tap chooseLevel/button");
        Run("tap diamond/button");
        Assert.True(Shown("diamondView") && !Shown("packsView"));
        NoNewErrors();
    }

    /// <summary>
    /// Each row gives the view to open, the buy control to tap and the one product ID expected in
    /// Requests.
    /// </summary>
    [Theory]
    [InlineData("goldView", "GoldPack499/buy", "android.4.99.goldpack")]
    [InlineData("diamondView", "diamondPack199/buy", "android.1.99.diamondpack")]
    [InlineData("packsView", "GrowPack999(Clone)/buy/button", "android.9.99.growpack")]
    [InlineData("PiggyBank", "PiggybankConfirm/panel/confirm", PiggyBankCtr.IapProductId)]
    [InlineData("packageInTurn", "buyLightningWindow/content/buyBtn", StoreConfig.ThunderPackProductId)]
    public void UnpaidPurchaseGrantsNothing(string view, string button, string product)
    {
        BootMenu(p =>
        {
            p.gold = 100;
            p.diamond = 20;
            p.piggyBankGold = 5000;
        });
        Run("tap store/button");
        if (view == "diamondView") Run("tap diamondTab/button");
        if (view == "packsView") Run("tap packsTab/button");
        // pigIsFull opens the confirm, because the bank starts at 5000.
        if (view == "PiggyBank") Run("tap pigIsFull");
        if (view == "packageInTurn") OpenLightningOffer();
        Run("tap " + button);
        Engine.Wait(1);

        Assert.Equal(new[] { product }, BillingClient.Requests);
        // Without payment, gold, diamonds, the piggy bank and the ad flag all keep their start
        // values.
        Assert.Equal((100, 20, 5000, 0), (Profile.gold, Profile.diamond, Profile.piggyBankGold, Profile.removeAd));
        Assert.Equal((0, 0, 0, 0, 0), (Store.isGold2Sold, Store.isDiamond1Sold, Store.isGrowUpPackSold, Store.isThunderPackSold, Profile.leidianUnlock));
        Assert.False(Shown("PlayerGetAssetDisplay/Panel"));
        // No sold flag, unlock, popup or bought-goods pref is written either.
        Assert.Equal(0, PlayerPrefs.GetInt(StorePanelCtr.HasBuySomeGoods));
        NoNewErrors();
    }

    /// <summary>The offers past the novice pack, on the lightning pack's turn; its window opened.</summary>
    static void OpenLightningOffer()
    {
        var offers = UnityEngine.Object.FindObjectOfType<packageInTurnMgr>();
        // Setting NewBiePackageEnable to 1 moves the offers past the novice pack, so the lightning
        // offer can be tapped.
        offers.NewBiePackageEnable = 1;
        Run("tap packageInTurn/Lightning");
    }

    [Fact]
    public void PaidLightningPackGivesTheHeroAndItsGifts()
    {
        BootMenu(p =>
        {
            p.gold = 100;
            p.diamond = 20;
        });
        OpenLightningOffer();
        BillingClient.PayNext();
        Run("tap buyLightningWindow/content/buyBtn");
        Engine.Wait(1);

        // Gold 100 + 4000, diamonds 20 + 50, the hero unlocked and ads removed.
        Assert.Equal((4100, 70, 1, 1), (Profile.gold, Profile.diamond, Profile.leidianUnlock, Profile.removeAd));
        Assert.Equal(1, Store.isThunderPackSold);
        // Saved under "UserProfiles." or "StoreProfile." followed by the field name.
        Assert.Equal((4100, 1, 1), (PlayerPrefs.GetInt("UserProfiles.gold"), PlayerPrefs.GetInt("UserProfiles.leidianUnlock"), PlayerPrefs.GetInt("StoreProfile.isThunderPackSold")));
        Assert.Equal(2, PlayerPrefs.GetInt(" LightningEnable"));
        Assert.True(Shown("GetNewRole(Clone)/Panel/LightingRole") && Shown("Titles/BuySuccess"));
        // The window and the offer are both gone after the purchase.
        Assert.False(Shown("buyLightningWindow") || Shown("packageInTurn/Lightning"));
        NoNewErrors();
    }

    /// <summary>
    /// With 4 damage stones, 6 are missing: 6 / 3 = 2 diamonds (25 becomes 23, stones 10). With 1
    /// effect stone, 9 are missing: 3 diamonds. With only 1 diamond against a price of 2, nothing
    /// is bought.
    /// </summary>
    [Theory]
    [InlineData("BallDamage", 4, 25, 2, 23, "dmgStone", 10)]
    [InlineData("PassiveEffect", 1, 25, 3, 22, "effectStone", 10)]
    [InlineData("BallDamage", 4, 1, 2, 1, "dmgStone", 4)]
    public void StoneWindowSellsTheMissingStonesForDiamonds(string card, int stones, int diamonds, int price, int diamondsAfter, string stone, int stonesAfter)
    {
        // Level 0 cards cost 10 stones; the missing ones cost a diamond for three, rounded up.
        var field = typeof(UserProfiles).GetField(stone);
        // The stone count is set by reflection on the UserProfiles field named in the row.
        BootMenu(p =>
        {
            p.diamond = diamonds;
            field.SetValue(p, stones);
        });
        Run("tap character/button");
        Run("tap " + card + "/UpgradeCost/addButton");
        // The window shows a green stone for BallDamage and a purple one for PassiveEffect.
        Assert.True(Shown("BuyStoneWindow/objs/contents/" + (card == "BallDamage" ? "green" : "purple")));
        Assert.Equal(price.ToString(), Text("BuyStoneWindow/objs/contents/buy/price"));
        Run("tap BuyStoneWindow/objs/contents/buy");
        Engine.Wait(1);

        Assert.Equal((diamondsAfter, stonesAfter), (Profile.diamond, (int)field.GetValue(Profile)));
        Assert.False(Shown("BuyStoneWindow/objs"));
        // A purchase is taken to have happened when the diamonds fell.
        bool bought = diamondsAfter < diamonds;
        Assert.Equal(bought ? stonesAfter : 0, PlayerPrefs.GetInt("UserProfiles." + stone));
        Assert.Equal(bought, Shown("Titles/StoneReward"));
        // Too few diamonds: the diamond store opens instead.
        Assert.Equal(!bought, Shown("diamondView") && !Shown("CharacterPanel"));
        NoNewErrors();
    }

    [Fact]
    public void PaidGoldPackGrantsItsGoldDoubledTheFirstTime()
    {
        BootMenu(p => p.gold = 100);
        Run("tap store/button");
        // head1 shows before any purchase and head2 after it.
        Assert.True(Shown("storePanel/head1") && !Shown("storePanel/head2"));
        BillingClient.PayNext();
        Run("tap GoldPack199/buy");

        // 100 to start, 300 for the pack and 300 as the first-buy bonus.
        Assert.Equal(100 + 300 + 300, Profile.gold);
        Assert.Equal(1, Store.isGold1Sold);
        Assert.Equal(1, PlayerPrefs.GetInt("StoreProfile.isGold1Sold"));
        Assert.Equal(700, PlayerPrefs.GetInt("UserProfiles.gold"));
        Assert.Equal(1, Profile.removeAd);
        Assert.True(Shown("storePanel/head2") && !Shown("storePanel/head1"));
        Assert.True(Shown("Titles/BuySuccess"));
        // The popup lists the 600 granted.
        Assert.Equal("600", Text("Panel/Content/ContentObj(Clone)/m_text"));

        Run("tap ScreenBtn");
        Engine.Wait(1);
        // Closing the popup refreshes the tile: the bonus is spent.
        Assert.False(Shown("GoldPack199/hot") || Shown("GoldPack199/extra"));
        Assert.Equal("700", Text("coin/CoinNum"));

        BillingClient.PayNext();
        Run("tap GoldPack199/buy");
        // The second buy has no bonus: 700 + 300.
        Assert.Equal(1000, Profile.gold);
        NoNewErrors();
    }

    /// <summary>
    /// The Grow pack gives 8000 gold and 100 diamonds. The first Extra Value pack gives 40000 gold,
    /// 1000 diamonds, 200 of each stone and infinite stamina; a repeat gives half the gold and
    /// diamonds and no stones.
    /// </summary>
    [Theory]
    [InlineData("GrowPack999", 0, 8000, 100, 0, 0)]
    [InlineData("ExtraValuePack2999", 0, 40000, 1000, 200, 1)]
    [InlineData("ExtraValuePack2999", 1, 20000, 500, 0, 1)]
    public void PaidBundleGrantsItsContentsAndRefreshesTheTiles(string pack, int soldBefore, int gold, int diamond, int stones, int infinite)
    {
        BootMenu(store: s => s.isExtraValuePackSold = soldBefore);
        Run("tap store/button");
        Run("tap packsTab/button");
        Engine.Frame();
        BillingClient.PayNext();
        Run("tap " + pack + "(Clone)/buy/button");
        Engine.Frame();

        Assert.Equal((gold, diamond, stones, stones, stones), (Profile.gold, Profile.diamond, Profile.hpStone, Profile.dmgStone, Profile.effectStone));
        Assert.Equal(infinite, Profile.isInfinitePower);
        // The Extra Value pack's sold flag becomes 1 after buying it and stays 0 when the Grow
        // pack is bought.
        Assert.Equal(pack == "ExtraValuePack2999" ? 1 : 0, Store.isExtraValuePackSold);
        // The popup comes from the tile once the generator has rebuilt the tiles.
        Assert.True(Shown("Titles/BuySuccess"));
        // After the rebuild there are still six tiles.
        Assert.Equal(6, GameObject.Find("packsView/Content").transform.childCount);
        // The discount mark is left only while the Extra Value pack is unsold.
        Assert.Equal(pack == "GrowPack999", Shown("ExtraValuePack2999(Clone)/Discount"));
        NoNewErrors();
    }

    [Fact]
    public void PiggyBankAsksOnlyWhenFullAndPaysItsGold()
    {
        BootMenu(p =>
        {
            p.gold = 100;
            p.piggyBankGold = 4000;
        });
        Run("tap store/button");
        // The bank holds at most 5000.
        Assert.Equal("4000/5000", Text("PiggyBank/value"));
        Run("tap pigIsNotFull");
        // Below 5000 the tap only shows a tip and no confirm.
        Assert.Equal("The piggy bank is not full yet.", Text("Canvas/tip(Clone)/text"));
        Assert.False(Shown("PiggybankConfirm/panel"));

        // At 5000 the same button opens the confirm.
        Profile.piggyBankGold = 5000;
        Run("tap pigIsNotFull");
        Run("tap PiggybankConfirm/panel/cancel");
        Assert.False(Shown("PiggybankConfirm/panel"));
        // Cancelling sends no billing request.
        Assert.Empty(BillingClient.Requests);

        Run("tap pigIsNotFull");
        BillingClient.PayNext();
        Run("tap PiggybankConfirm/panel/confirm");
        Engine.Wait(1);
        // 100 + 5000 gold, and the bank is emptied.
        Assert.Equal((5100, 0), (Profile.gold, Profile.piggyBankGold));
        Assert.Equal("0/5000", Text("PiggyBank/value"));
        Assert.Equal("5100", Text("coin/CoinNum"));
        NoNewErrors();
    }

    [Fact]
    public void RewardPopupListsTheAwardsAndItsTapFliesThemOnce()
    {
        BootMenu();
        var awards = new AwardsForPlayer();
        awards.contentInfoDic.Add(AwardsForPlayer.AwardItem.diamond, 50);
        // A zero amount is added on purpose to show the infinite mark.
        awards.contentInfoDic.Add(AwardsForPlayer.AwardItem.greenStone, 0);
        PlayerPurchase.ShowDetail(awards);
        int closed = 0;
        var display = UnityEngine.Object.FindObjectOfType<PlayerGetAssetDisplay>();
        // Counts every firing of the popup's full-screen click event.
        display.FullScreenClick.AddListener(() => closed++);
        Engine.Frame();
        Assert.True(Shown("Titles/BuySuccess") && !Shown("Titles/NewbieAward"));
        Assert.Equal("50", Text("Panel/Content/ContentObj(Clone)/m_text"));
        // A zero amount shows the infinite mark instead of its number.
        Assert.True(Shown("ContentStone/ContentObj(Clone)/Infinite") && !Shown("ContentStone/ContentObj(Clone)/m_text"));

        Run("tap ScreenBtn");
        Assert.False(Shown("PlayerGetAssetDisplay/Panel"));
        // The tap spawns 10 flying images on the Canvas.
        Assert.Equal(10, GameObject.Find("Canvas").transform.Cast<Transform>().Count(t => t.name == "image(Clone)(Clone)"));
        Engine.Wait(1);
        Assert.Equal(1, closed);
        // A second later every flying image is gone and the popup's content list has been emptied.
        Assert.Equal(0, GameObject.Find("Canvas").transform.Cast<Transform>().Count(t => t.name.StartsWith("image(Clone)")));
        Assert.Empty(display.transform.Find("Panel/Content").Cast<Transform>());
        // Shown again with nothing listed, the popup's next tap does not fire the click event a
        // second time.
        display.SetActive();
        Engine.Wait(1);
        Run("tap ScreenBtn");
        Engine.Wait(1);
        Assert.Equal(1, closed);
        NoNewErrors();
    }
}
