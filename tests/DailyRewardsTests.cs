using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Ads and daily rewards on the main menu: ad buttons, sign-in, daily ad coins, offers.</summary>
public class DailyRewardsTests : GameTest
{
    /// <summary>Starts on the main menu past the tutorial levels (ads are offered from level 4 on).</summary>
    void BootMenu(Action<UserProfiles> profile = null, params (string key, int value)[] prefs)
    {
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(1, 1);
        Profile.curLevelIndex = 10;
        profile?.Invoke(Profile);
        WaitForScene(2);
        Engine.Frame();
    }

    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();

    static AdMobMgr Ads => GameContext.Instance.admgr;

    static bool Shown(string name) => GameObject.Find(name) != null;

    static string[] Tips() => UnityEngine.Object.FindObjectsOfType<TipInGame>().Select(t => t.text.text).ToArray();

    /// <summary>No exception came from this scripts (other issues' unwritten parts may throw).</summary>
    static void AssertNoErrorsOfMine()
    {
        string[] mine = { "AdMobMgr", "ADButton", "SignIn", "ADCoinCtr", "packageInTurnMgr", "GoogleMobileAds" };
        Assert.DoesNotContain(Engine.Errors, e => mine.Any(m => e.ToString().Contains(m)));
    }

    [Fact]
    public void StaminaAdAddsThreeOnceItEnds()
    {
        BootMenu(p => p.stamina = 4);
        Run("tap hp/button");
        Run("tap ADGetStamina/button");
        // While the ad plays there is no other ad to show.
        Run("tap ADGetStamina/button");
        Assert.Equal(4, Profile.stamina);
        Assert.Single(Tips());
        Engine.Wait(1.1f);
        Assert.Equal(7, Profile.stamina);
        Assert.Equal(7, PlayerPrefs.GetInt("UserProfiles.stamina"));
        Engine.Wait(3);
        Assert.Equal("7", GameObject.Find("hp/HpNum").GetComponent<Text>().text);
        AssertNoErrorsOfMine();
    }

    [Theory]
    [InlineData(3, 0, false)]
    [InlineData(4, 0, true)]
    [InlineData(4, 1, false)]
    public void StaminaAdButtonWaitsForTheTutorialLevelsAndAds(int level, int removeAd, bool shown)
    {
        BootMenu(p => { p.stamina = 4; p.curLevelIndex = level; p.removeAd = removeAd; });
        Run("tap hp/button");
        Assert.True(Shown("ADGetStamina"));
        Assert.Equal(shown, Shown("ADGetStamina/button"));
    }

    [Theory]
    [InlineData(RewardType.watch2Green, 0)]
    [InlineData(RewardType.watch2Yellow, 1)]
    [InlineData(RewardType.watch2Purple, 2)]
    public void StoneAdPaysItsColourThenCoolsDownUntilANewDay(RewardType type, int stone)
    {
        BootMenu();
        (int id, int count) paid = (-1, 0);
        BuyStoneWindowCtr.WatchADGetStoneEndCallBack = (id, count) => paid = (id, count);
        Assert.True(Ads.IsStoneAdReady());
        Resources.FindObjectsOfTypeAll<ADButton>()[0].PlayAD2GetStone(type);
        Engine.Wait(1.1f);
        Assert.Equal((stone, 10), paid);
        Assert.Equal(1, AdMgr.AdStoneAccumulator);
        // One minute after the first stone ad.
        Assert.InRange(Ads.GetStoneTimeSpan().TotalSeconds, 55, 60);
        Assert.False(Ads.IsStoneAdReady());
        AdMgr.AdStoneTimeStamp = DateTime.Now.AddMinutes(-2).ToString();
        Assert.True(Ads.IsStoneAdReady());

        AdMgr.AdStoneAccumulator = 5;
        Assert.False(Ads.IsStoneAdReady());
        Profile.lastCheckDay = DateTime.Today.AddDays(-1).DayOfYear;
        Engine.Wait(1.1f);
        Assert.Equal(0, AdMgr.AdStoneAccumulator);
        AssertNoErrorsOfMine();
    }

    [Theory]
    [InlineData(10, 0, true)]
    [InlineData(10, 1, false)]
    [InlineData(3, 0, false)]
    public void InterstitialOnlyAfterTheTutorialAndWithoutRemovedAds(int level, int removeAd, bool available)
    {
        BootMenu(p => { p.curLevelIndex = level; p.removeAd = removeAd; });
        Assert.Equal(available, Ads.IsInterstitialAdAvailable());
    }

    [Fact]
    public void SignInDayZeroThenDoubleByAd()
    {
        BootMenu(p => p.gold = 0);
        Run("tap signInEntry");
        Assert.True(Shown("SignInWindow/Day1/blueBtn"));
        Run("tap signInBtn");
        Assert.Equal(200, Profile.gold);
        Assert.Equal(1, PlayerPrefs.GetInt(SignInWindowCtr.CurrentDayID));
        Assert.True(Shown("Day1/hasChecked"));
        Assert.True(Shown("signInEntry"));

        Run("tap doubleRwdBtn");
        Engine.Wait(1.1f);
        Assert.Equal(400, Profile.gold);
        Assert.Equal(400, PlayerPrefs.GetInt("UserProfiles.gold"));
        Assert.False(Shown("signInEntry"));
        Engine.Wait(1);
        Assert.Equal("400", GameObject.Find("coin/CoinNum").GetComponent<Text>().text);
        AssertNoErrorsOfMine();
    }

    [Fact]
    public void SignInPaysOnceADay()
    {
        BootMenu();
        Run("tap signInEntry");
        Run("tap signInBtn");
        // The claimed button no longer takes raycasts, today or after a restart.
        Run("tap signInBtn");
        Assert.Equal(1, PlayerPrefs.GetInt(SignInWindowCtr.CurrentDayID));
        Restart();
        WaitForScene(2);
        Run("tap signInEntry");
        Run("tap signInBtn");
        Assert.Equal(1, PlayerPrefs.GetInt(SignInWindowCtr.CurrentDayID));
    }

    [Fact]
    public void SignInWindowShowsAgainAfterAClose()
    {
        BootMenu();
        Run("tap signInEntry");
        Run("tap closeBtn");
        Engine.Wait(0.5f);
        Assert.False(Shown("SignInWindow"));
        Run("tap signInEntry");
        Assert.Equal(Vector3.one, GameObject.Find("SignInWindow").transform.localScale);
        // Opened again while the close still shrinks it.
        Run("tap closeBtn");
        Run("tap signInEntry");
        Engine.Wait(0.5f);
        Assert.Equal(Vector3.one, GameObject.Find("SignInWindow").transform.localScale);
    }

    [Theory]
    [InlineData(2, 0, 15, 3)]
    [InlineData(6, 500, 20, 7)]
    [InlineData(7, 200, 0, 1)]
    public void SignInOnANewDayPaysThatDaysReward(int day, int gold, int diamond, int nextDay)
    {
        // Yesterday's sign-in is done; today is a new day.
        int yesterday = DateTime.Today.AddDays(-1).DayOfYear;
        BootMenu(p => { p.gold = 0; p.diamond = 0; }, (SignInWindowCtr.CurrentDayID, day), ("SignInToday", 1),
            (SignInWindowCtr.LastSignDayNormal, yesterday), ("DoubleRwdADToday", 1), (SignInWindowCtr.LastSignDayDouble, yesterday));
        Assert.True(Shown("signInEntry"));
        Run("tap signInEntry");
        Run("tap signInBtn");
        Assert.Equal(gold, Profile.gold);
        Assert.Equal(diamond, Profile.diamond);
        Assert.Equal(nextDay, PlayerPrefs.GetInt(SignInWindowCtr.CurrentDayID));
        Assert.Equal(DateTime.Today.DayOfYear, PlayerPrefs.GetInt(SignInWindowCtr.LastSignDayNormal));
    }

    [Fact]
    public void DoubleRewardAfterARestartPaysTheDayClaimedToday()
    {
        // Day 7 was claimed today; the game starts again and the ad doubles it.
        BootMenu(p => { p.gold = 500; p.diamond = 20; }, (SignInWindowCtr.CurrentDayID, 7), ("SignInToday", 1),
            (SignInWindowCtr.LastSignDayNormal, DateTime.Today.DayOfYear));
        Run("tap signInEntry");
        Run("tap doubleRwdBtn");
        Engine.Wait(1.1f);
        Assert.Equal((1000, 40), (Profile.gold, Profile.diamond));
    }

    [Fact]
    public void DoubleRewardWithoutAReadyAdShowsTheTip()
    {
        BootMenu(p => p.gold = 0);
        Engine.Wait(1.1f);
        // The daily coins' ad is playing, so no other ad is ready.
        Run("tap ADCoinBtn");
        Run("tap signInEntry");
        Run("tap doubleRwdBtn");
        Assert.Single(Tips());
        Assert.Equal(0, PlayerPrefs.GetInt("DoubleRwdADToday"));
        Engine.Wait(1.1f);
        Assert.Equal(150, Profile.gold);
    }

    [Theory]
    [InlineData(4, 150)]
    [InlineData(2, 250)]
    [InlineData(1, 300)]
    public void DailyAdCoinsPayByWatchesLeft(int left, int reward)
    {
        BootMenu(p => p.gold = 100, ("ADCoinWatchTimes", left));
        Engine.Wait(1.1f);
        Assert.Equal("+" + reward, GameObject.Find("ADCoinBtn/coinNum").GetComponent<Text>().text);
        Run("tap ADCoinBtn");
        Engine.Wait(1.1f);
        Assert.Equal(100 + reward, Profile.gold);
        Assert.Equal(left - 1, PlayerPrefs.GetInt("ADCoinWatchTimes"));
        Engine.Wait(1);
        Assert.Equal((100 + reward).ToString(), GameObject.Find("coin/CoinNum").GetComponent<Text>().text);
        // None left today: the button stays hidden.
        if (left == 1) Assert.False(Shown("ADCoinBtn"));
        AssertNoErrorsOfMine();
    }

    [Theory]
    [InlineData("pause")]
    [InlineData("quit")]
    public void AdCoinGoldIsSavedWhenTheAppLeavesOrQuits(string command)
    {
        BootMenu(p => p.gold = 100);
        Engine.Wait(1.1f);
        Run("tap ADCoinBtn");
        Engine.Wait(1.1f);
        Run(command);
        Assert.Equal(250, PlayerPrefs.GetInt("UserProfiles.gold"));
    }

    [Fact]
    public void DailyAdCoinsCoolDownAMinuteWhateverTheHour()
    {
        BootMenu();
        Engine.Wait(1.1f);
        Run("tap ADCoinBtn");
        Engine.Wait(1.1f);
        Assert.False(Shown("ADCoinBtn"));
        // A claim at this minute of an earlier hour, as saved when the stamp was the minute field.
        PlayerPrefs.SetInt("ADCoinCtrLastTimeStamp", DateTime.Now.Minute + 1);
        Engine.Wait(1.1f);
        Assert.True(Shown("ADCoinBtn"));
    }

    [Fact]
    public void OffersShowTheNovicePackThenLightningAndResourcesInTurn()
    {
        BootMenu();
        Assert.True(Shown("packageInTurn/newBie"));
        Assert.False(Shown("packageInTurn/Lightning") || Shown("packageInTurn/resources"));
        Assert.InRange((Convert.ToDateTime(GameContext.First24hDateTime) - DateTime.Now).TotalHours, 23.9, 24);
        Run("tap newBie");
        Assert.True(Shown("storePanel"));

        // The first 24 hours have passed: the lightning pack opens the turns.
        PlayerPrefs.SetString("First24hDateTime", DateTime.Now.AddMinutes(-1).ToString());
        Engine.Wait(1.1f);
        Assert.False(Shown("packageInTurn/newBie") || Shown("packageInTurn/resources"));
        Run("tap Lightning");
        Assert.True(Shown("buyLightningWindow"));
        Assert.StartsWith("23:59:", GameObject.Find("buyLightningWindow/content/countDown").GetComponent<Text>().text);

        // 24 hours after the turn began, by the saved time, the resources pack takes over.
        PlayerPrefs.SetString("StartInTurn", DateTime.Now.AddHours(-25).ToString());
        Engine.Frame();
        Assert.True(Shown("packageInTurn/resources"));
        Assert.False(Shown("packageInTurn/Lightning"));
        AssertNoErrorsOfMine();
    }
}
