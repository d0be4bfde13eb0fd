/*
 * Drives the achievement page through the main menu in the headless engine and checks what it
 * shows and saves. Tests seed PlayerPrefs, boot, wait for scene 2 and tap the achievement tab.
 * They then read row texts, buttons and fill bars by hierarchy path and compare them with profile
 * and PlayerPrefs values. Claim takes a row's tier and closes the reward popup, so tiers can be
 * claimed one after another. NoPageErrors filters Engine.Errors by stack-trace text, so only
 * exceptions whose stack names the page's scripts fail a test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievementTests : GameTest
{
    /// <summary>Starts on the main menu with the saved values given, then opens the achievement tab.</summary>
    void OpenPage(params (string key, int value)[] prefs)
    {
        // Written before Boot, so the values are already saved when the game starts; a key given
        // twice keeps its last value.
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(2);
        // One frame after the menu scene loads lets it set up before the red point is looked up.
        Engine.Frame();
        // Captured before the tab is tapped; with the page open the same object can be absent, as
        // RedPointStaysWhileATierIsLeftToClaim shows.
        RedPointShownAtStart = Shown("achievement/RedPointAchievement(Clone)");
        Run("tap achievement/button");
        Engine.Frame();
    }

    bool RedPointShownAtStart;

    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// GameObject.Find gives null for a missing path, so a missing object fails with a
    /// NullReferenceException rather than an assertion.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static AchievementProfiles Achieve => GameContext.Instance.GetAchieveProfiles();

    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();

    /// <summary>Claims a row's tier and closes the reward popup.</summary>
    static void Claim(string row)
    {
        // The 1.1 s and 1 s waits are the ones ClaimPaysTheTierAndMovesToTheNext uses before
        // asserting that the popup is gone and the row shows its next tier.
        Run("tap " + row + "/btGet");
        Engine.Wait(1.1f);
        Run("tap ScreenBtn");
        Engine.Wait(1);
    }

    /// <summary>The achievement page's own scripts throw nothing (other issues' markers may).</summary>
    static void NoPageErrors() =>
        Assert.DoesNotContain(Engine.Errors, e => e.StackTrace != null && (e.StackTrace.Contains("Achieve") || e.StackTrace.Contains("PlayerGetAssetDisplay")));

    [Fact]
    public void ListShowsProgressRewardsAndStateInOrder()
    {
        // Only the kill count was ever saved: the Completed* counters keep their start of -1.
        OpenPage(("AchievementProfiles.killMonsters", 60));
        // With 60 kills the first tier is claimable, so the tab carries the red point before it
        // opens.
        Assert.True(RedPointShownAtStart);
        // -1 means no tier claimed yet; a claim moves it to 0, as the claim test checks.
        Assert.Equal(-1, Achieve.CompletedkillMonsters);

        // Progress is capped at the tier's target: 60 kills against the first target of 50 show
        // 50/50 at tier 1, which pays 200 coins and 5 diamonds and no magic stone.
        Assert.Equal("50/50", Text("killEnemy/Scale"));
        Assert.Equal("1", Text("killEnemy/currentLevel"));
        Assert.Equal("200", Text("killEnemy/awards/coin/texCoin"));
        Assert.Equal("5", Text("killEnemy/awards/diamond/texDiamond"));
        Assert.False(Shown("killEnemy/awards/magicStone"));
        Assert.True(Shown("killEnemy/btGet") && !Shown("killEnemy/btNotGet"));

        Assert.Equal("1/2", Text("ownChar/Scale"));
        // 1 of 2 gives a fill of 0.5.
        Assert.Equal(0.5f, GameObject.Find("ownChar/imaScaleFill").GetComponent<Image>().fillAmount);
        Assert.True(Shown("ownChar/btNotGet") && !Shown("ownChar/btGet"));
        Assert.True(Shown("UnlockGZ/titleDecription/UnlockGZ") && !Shown("UnlockGZ/titleDecription/UnlockSpell"));

        // Sorted by state once every row registered: not started, going, claimable.
        var rows = GameObject.Find("AchieveList").transform;
        // Child 0 is the header and the eight rows follow; their m_State values must not decrease,
        // and the claimable killEnemy row ends up last.
        Assert.Equal("Title", rows.GetChild(0).name);
        var states = Enumerable.Range(1, 8).Select(i => rows.GetChild(i).GetComponent<AchieveItem>().m_State).ToArray();
        Assert.Equal(states.OrderBy(s => s), states);
        Assert.Equal("killEnemy", rows.GetChild(8).name);
        NoPageErrors();
    }

    [Fact]
    public void KillsAndEarnedGoldFromPlayCountAndAreSaved()
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(2);
        // A fresh LevelResult adding 50 kills raises the saved kill counter; WithdrawReward puts
        // its 1000 gold into both the profile and the gainGold counter, and its 3 hpStone into the
        // profile.
        new LevelResult(new LevelData()).AddKill(50);
        GameContext.Instance.WithdrawReward(new AchievementReward { goldReward = 1000, diamondReward = 2, hpStone = 3 });
        Assert.Equal(1000, PlayerPrefs.GetInt("AchievementProfiles.gainGold"));
        Assert.Equal(50, PlayerPrefs.GetInt("AchievementProfiles.killMonsters"));
        Assert.Equal(1000, PlayerPrefs.GetInt("UserProfiles.gold"));
        Assert.Equal(3, PlayerPrefs.GetInt("UserProfiles.hpStone"));

        Run("tap achievement/button");
        // 1000 gold meets the first gold tier and 50 kills meet the first kill tier, so both rows
        // are claimable.
        Assert.Equal("1000/1000", Text("EarnGold/Scale"));
        Assert.True(Shown("EarnGold/btGet") && Shown("killEnemy/btGet"));
    }

    [Fact]
    public void ClaimPaysTheTierAndMovesToTheNext()
    {
        // Seeding 10 diamonds and 100 gold makes the payout visible: the first kill tier adds 5
        // and 200, giving 15 and 300.
        OpenPage(("AchievementProfiles.killMonsters", 60), ("UserProfiles.diamond", 10), ("UserProfiles.gold", 100));
        Run("tap killEnemy/btGet");
        Engine.Frame();
        Assert.Equal(15, Profile.diamond);
        Assert.Equal(300, Profile.gold);
        // The -1 default separates an unsaved key from a saved 0, which marks the first tier as
        // claimed.
        Assert.Equal(0, PlayerPrefs.GetInt("AchievementProfiles.CompletedkillMonsters", -1));
        Assert.Equal(15, PlayerPrefs.GetInt("UserProfiles.diamond"));
        Assert.True(Shown("PlayerGetAssetDisplay/Panel/Titles/AchievementReward"));
        // The popup lists the tier's amounts as texts in order: coins, then diamonds.
        Assert.Equal(new[] { "200", "5" }, GameObject.Find("Panel/Content").GetComponentsInChildren<Text>().Select(t => t.text));

        Engine.Wait(1.1f);
        Run("tap ScreenBtn");
        Engine.Wait(1);
        Assert.False(Shown("PlayerGetAssetDisplay/Panel"));
        // The next target is 200, and progress keeps all 60 kills instead of starting over.
        Assert.Equal("60/200", Text("killEnemy/Scale"));
        Assert.Equal("2", Text("killEnemy/currentLevel"));
        Assert.Equal(1, GameObject.Find("killEnemy/framePos").transform.childCount);
        Assert.True(Shown("killEnemy/btNotGet") && !Shown("killEnemy/btGet"));
        Assert.Equal("15", Text("diamond/DiamondNum"));
        Assert.Equal("300", Text("coin/CoinNum"));

        Run("tap killEnemy/btNotGet");
        Assert.Equal("This achievement is not complete yet.", Text("tip(Clone)/text"));
        NoPageErrors();
    }

    [Fact]
    public void RedPointStaysWhileATierIsLeftToClaim()
    {
        // 250 kills reach both the 50 and the 200 tier.
        OpenPage(("AchievementProfiles.killMonsters", 250));
        Assert.False(Shown("achievement/RedPointAchievement(Clone)"));
        Claim("killEnemy");
        // The point returns after the first claim while the 200 tier still waits, and goes after
        // the second.
        Assert.True(Shown("achievement/RedPointAchievement(Clone)"));
        Assert.Equal("200/200", Text("killEnemy/Scale"));
        Claim("killEnemy");
        Assert.False(Shown("achievement/RedPointAchievement(Clone)"));
        // The first tier pays 5 diamonds, so the second tier brings the other 10 of the 15.
        Assert.Equal(15, Profile.diamond);
    }

    [Fact]
    public void FinishedOverloadRowTurnsIntoTheSpellRow()
    {
        // curLevelIndex 5 completes the three steps of the overload row.
        OpenPage(("UserProfiles.curLevelIndex", 5));
        Assert.Equal("3/3", Text("UnlockGZ/Scale"));
        Claim("UnlockGZ");
        // The same row object, still named UnlockGZ, changes its type to UnlockSpell and continues
        // at tier 2 with 4 of 6.
        Assert.Equal(AchievementEnum.UnlockSpell, GameObject.Find("AchieveList/UnlockGZ").GetComponent<AchieveItem>().m_type);
        Assert.True(Shown("UnlockGZ/titleDecription/UnlockSpell") && !Shown("UnlockGZ/titleDecription/UnlockGZ"));
        Assert.Equal("4/6", Text("UnlockGZ/Scale"));
        Assert.Equal("2", Text("UnlockGZ/currentLevel"));
        // The conversion is saved only once the spell row is finished too.
        Assert.Equal(0, PlayerPrefs.GetInt("ConvertToUnlockSpell"));

        // Once the spell is claimed too the row stays finished, as the spell row from the start.
        Profile.curLevelIndex = 7;
        GameObject.Find("AchieveList/UnlockGZ").GetComponent<AchieveItem>().RefreshAchieveItem();
        Claim("UnlockGZ");
        Assert.True(Shown("UnlockGZ/btFinish") && Shown("UnlockGZ/tick") && !Shown("UnlockGZ/awards"));
        Assert.Equal("Finished", Text("UnlockGZ/titleDecription"));
        Assert.Equal(1, PlayerPrefs.GetInt("ConvertToUnlockSpell"));
        NoPageErrors();
    }
}
