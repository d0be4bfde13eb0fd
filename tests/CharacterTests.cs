/*
 * Checks the character page through taps: browsing heroes, unlock conditions, selecting and buying
 * a hero, upgrading its stats, and the skill book. BootPage boots with the plot and tutorial flags
 * set, lets a test change the profile once scene 1 is reached, and then OpenPage waits for scene
 * 2, drops recorded errors and opens the page. Restart followed by OpenPage checks that saved
 * choices outlast a restart. AssertNoErrors accepts only NotImplementedException in Engine.Errors,
 * and Tips collects the text of each TipInGame on screen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterTests : GameTest
{
    /// <summary>Starts on the character page; the profile is changed before the main menu loads.</summary>
    void BootPage(Action<UserProfiles> profile = null)
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(1, 1);
        profile?.Invoke(Profile);
        OpenPage();
    }

    static void OpenPage()
    {
        WaitForScene(2);
        Engine.Frame();
        // The tutorial's tables and the buy-stamina panel's ad button belong to other issues.
        Engine.Errors.Clear();
        Run("tap character/button");
    }

    /// <summary>Other issues' markers (the ad button, each second) may throw; nothing else may.</summary>
    static void AssertNoErrors() => Assert.All(Engine.Errors, e => Assert.IsType<NotImplementedException>(e));

    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();

    static bool Shown(string name) => GameObject.Find(name) != null;

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Takes the first child Text of each TipInGame, in the order FindObjectsOfType returns them.
    /// </summary>
    static string[] Tips() => UnityEngine.Object.FindObjectsOfType<TipInGame>().Select(t => t.GetComponentInChildren<Text>().text).ToArray();

    [Fact]
    public void BrowsingMovesOverTheHeroesAndHidesTheArrowsAtTheEnds()
    {
        BootPage();
        Assert.True(Shown("Arcane/show") && Shown("ArcanePassive") && Shown("RoleButtons/selected"));
        // Role 0 shows only the right arrow.
        Assert.True(Shown("Roles/Right") && !Shown("Roles/Left"));

        Run("tap Right");
        Assert.Equal(1, RolesManager.CurrentRoleID);
        Assert.True(Shown("Fire/show/UnlockConditions") && !Shown("Arcane/show"));
        // Prices read with a space between thousands: fire costs 3 000 and, two taps on, ice costs
        // 8 000.
        Assert.Equal("3 000", Text("Fire/show/UnlockConditions/price"));
        Assert.True(Shown("FirePassive") && !Shown("ArcanePassive"));
        Assert.True(Shown("RoleButtons/Buy") && !Shown("RoleButtons/select") && Shown("Roles/Left"));
        Run("tap Right");
        Run("tap Right");
        Assert.Equal("8 000", Text("Ice/show/UnlockConditions/price"));

        // The last slot is the placeholder: no buttons, no level-up, no right arrow.
        Run("tap Right");
        Assert.Equal(4, RolesManager.CurrentRoleID);
        Assert.True(Shown("ComingSoon/show") && Shown("ComingSoonPassive"));
        Assert.False(Shown("Roles/Right") || Shown("RoleButtons/Buy") || Shown("RoleButtons/select") || Shown("RoleButtons/selected"));
        Assert.False(Shown("BallDamage/LevelUp"));
        // Four left taps walk back from slot 4 to slot 0.
        for (int i = 0; i < 4; i++) Run("tap Left");
        Assert.Equal(0, RolesManager.CurrentRoleID);
        Assert.True(Shown("Arcane/show") && Shown("Roles/Right") && !Shown("Roles/Left"));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(9, 20, false, true)]
    [InlineData(10, 19, true, false)]
    [InlineData(10, 20, true, true)]
    public void UnlockConditionsCheckLevelsAndStars(int levels, int stars, bool levelPassed, bool starsPassed)
    {
        // The fire hero needs 10 levels and 20 stars: each '7' is a level with all three stars.
        string results = new string('7', stars / 3) + (stars % 3 == 2 ? "3" : stars % 3 == 1 ? "1" : "");
        BootPage(p =>
        {
            p.curLevelIndex = levels;
            // The built string replaces the start of the saved results so the length stays the
            // same; 20 stars give six '7's then '3', and 19 stars give six '7's then '1'.
            p.encodedLevelResult = results + p.encodedLevelResult.Substring(results.Length);
        });
        Run("tap Right");
        Assert.Equal(levelPassed, Shown("Fire/show/UnlockConditions/check1Obj"));
        Assert.Equal(starsPassed, Shown("Fire/show/UnlockConditions/check2Obj"));
        // The page's check marks agree with CheckUnlockCondition for the fire hero.
        Assert.Equal(levelPassed && starsPassed, GameContext.Instance.CheckUnlockCondition(CharID.HUO_YAN));
        AssertNoErrors();
    }

    [Fact]
    public void SelectedHeroIsKeptForTheNextBattleAndAfterARestart()
    {
        // huoyanUnlock 1 makes the fire hero owned, so it offers select in place of Buy.
        BootPage(p => p.huoyanUnlock = 1);
        Run("tap Right");
        Assert.True(Shown("RoleButtons/select") && !Shown("RoleButtons/selected"));
        Run("tap select");
        Assert.True(Shown("RoleButtons/selected") && !Shown("RoleButtons/select"));
        // Selecting saves the hero as both curBullet and LastSelectRoleID and sets
        // RecentlyUsedRole to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("UserProfiles.curBullet"));
        Assert.Equal(1, PlayerPrefs.GetInt("LastSelectRoleID"));
        Assert.Equal(1, GameContext.RecentlyUsedRole);
        Run("tap Left");
        // Back on the arcane hero, select shows again, since that hero is no longer the chosen
        // one.
        Assert.True(Shown("RoleButtons/select"));

        Restart();
        OpenPage();
        // After the restart the page opens on the selected fire hero.
        Assert.Equal(1, RolesManager.CurrentRoleID);
        Assert.True(Shown("Fire/show") && Shown("RoleButtons/selected") && Shown("FirePassive"));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(3000, "confirm")]
    [InlineData(3000, "go2Use")]
    [InlineData(2999, null)]
    public void BuyingAHeroTakesItsPriceAndUnlocksItFromTheNewHeroPanel(int gold, string button)
    {
        // 3000 gold is exactly the fire hero's price; 2999 falls one short.
        BootPage(p => p.gold = gold);
        Run("tap Right");
        Run("tap Buy");
        if (button == null)
        {
            Assert.Equal(new[] { "Not enough gold." }, Tips());
            Assert.Equal(gold, Profile.gold);
            Assert.False(Shown("GetNewRole(Clone)"));
            Assert.True(Shown("RoleButtons/Buy"));
            AssertNoErrors();
            return;
        }
        Assert.Equal(0, Profile.gold);
        Assert.True(Shown("GetNewRole(Clone)/Panel/FireRole") && !Shown("Panel/IceRole"));
        // The gold is taken at once, but the hero stays locked until a button on the new-hero
        // panel is tapped.
        Assert.Equal(0, Profile.huoyanUnlock);
        // Either confirm or go2Use unlocks the hero and saves it along with the gold.
        Run("tap " + button);
        Assert.False(Shown("GetNewRole(Clone)/Panel"));
        Assert.Equal(1, RolesManager.CurrentRoleID);
        Assert.Equal(1, PlayerPrefs.GetInt("UserProfiles.huoyanUnlock"));
        Assert.Equal(0, PlayerPrefs.GetInt("UserProfiles.gold"));
        Assert.True(Shown("RoleButtons/select") && !Shown("RoleButtons/Buy") && !Shown("Fire/show/UnlockConditions"));
        Assert.True(Shown("BallDamage/progress"));

        Restart();
        OpenPage();
        Run("tap Right");
        Assert.True(Shown("RoleButtons/select") && !Shown("Fire/show/UnlockConditions"));
        AssertNoErrors();
    }

    [Fact]
    public void UpgradeTakesStonesAndGoldAndRaisesTheLevel()
    {
        BootPage(p =>
        {
            p.gold = 1000;
            p.dmgStone = 15;
        });
        // At level 0 the damage upgrade costs 500 gold and the value reads 24.
        Assert.Equal("500", Text("BallDamage/UpgradeCost/neededCoin"));
        Assert.Equal("24", Text("BallDamage/value"));
        Assert.False(Shown("BallDamage/Stars/star1") || Shown("BallDamage/progress"));
        Run("tap BallDamage/LevelUp/levelUpButton");

        // 500 gold and 10 stones are spent, and both the level and the achievement's upgrade count
        // rise to 1.
        Assert.Equal(500, PlayerPrefs.GetInt("UserProfiles.gold"));
        Assert.Equal(5, PlayerPrefs.GetInt("UserProfiles.dmgStone"));
        Assert.Equal(1, PlayerPrefs.GetInt("UserProfiles.bulletLevel_aoshu"));
        Assert.Equal(1, PlayerPrefs.GetInt("AchievementProfiles.upGradeTimes"));
        Assert.Equal("800", Text("BallDamage/UpgradeCost/neededCoin"));
        // The 5 stones left fall short of the 20 the next level needs, so the button below is
        // hidden.
        Assert.Equal("5/20", Text("BallDamage/progress/currentProgress"));
        Assert.Equal("30", Text("BallDamage/value"));
        Assert.True(Shown("BallDamage/Stars/star1") && !Shown("BallDamage/Stars/star2"));
        Assert.False(Shown("BallDamage/LevelUp/levelUpButton"));
        AssertNoErrors();
    }

    [Fact]
    public void FifthUpgradeShowsMax()
    {
        BootPage(p =>
        {
            p.gold = 2000;
            p.hpStone = 120;
            p.HPLevel_aoshu = 4;
        });
        // Going from level 4 to 5 costs 2000 gold, all the gold the test gives.
        Assert.Equal("2000", Text("HP/UpgradeCost/neededCoin"));
        Run("tap HP/LevelUp/levelUpButton");
        Assert.Equal(5, PlayerPrefs.GetInt("UserProfiles.HPLevel_aoshu"));
        // At level 5 the MAX mark and fifth star replace the cost, button and progress.
        Assert.True(Shown("HP/MAX") && Shown("HP/Stars/star5"));
        Assert.False(Shown("HP/UpgradeCost") || Shown("HP/LevelUp/levelUpButton") || Shown("HP/progress"));
        Assert.Equal("15", Text("HP/value"));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(499, 0)]
    [InlineData(1000, -6)]
    public void UpgradeIsRefusedWithoutEnoughGoldOrStones(int gold, int stonesTaken)
    {
        BootPage(p =>
        {
            p.gold = gold;
            p.dmgStone = 15;
        });
        // Without enough stones the card hides its button; it is refused if they go while it shows.
        Profile.dmgStone += stonesTaken;
        Run("tap BallDamage/LevelUp/levelUpButton");
        Assert.Equal(0, Profile.bulletLevel_aoshu);
        Assert.Equal(gold, Profile.gold);
        Assert.Equal(15 + stonesTaken, Profile.dmgStone);
        // With 499 gold, one short of 500, the store panel opens in place of the character panel.
        if (stonesTaken == 0)
        {
            Assert.True(Shown("storePanel") && !Shown("CharacterPanel"));
        }
        else
        {
            // 9 stones against the 10 needed: the tip shows, and after two frames the card's x is
            // no longer 0.
            Assert.Equal(new[] { "Not enough upgrade stones." }, Tips());
            Engine.Frames(2);
            Assert.NotEqual(0f, GameObject.Find("BallDamage").transform.localPosition.x);
            Assert.Equal("9/10", Text("BallDamage/progress/currentProgress"));
            Assert.False(Shown("BallDamage/LevelUp/levelUpButton"));
        }
        AssertNoErrors();
    }

    [Theory]
    [InlineData(3, false, false)]
    [InlineData(4, true, false)]
    [InlineData(11, true, true)]
    public void ActiveSkillButtonsOpenTheirDescriptionOnceUnlocked(int levels, bool overload, bool spell)
    {
        // Going by the three cases, Overload unlocks at level 4 and the spell at level 11.
        BootPage(p => p.curLevelIndex = levels);
        Assert.False(Shown("SkillBook/menu"));
        Run("tap skillBook");
        Engine.Wait(0.5f);
        Assert.True(Shown("SkillBook/menu"));

        Run("tap Overload/button");
        Run("tap Spell/button");
        Assert.Equal(overload, Shown("OverloadWindow/content"));
        Assert.Equal(spell, Shown("SpellWindow/content"));
        var tips = Tips();
        // A locked button shows its tip instead of opening its window.
        Assert.Equal(!overload, tips.Contains("Clear more levels to unlock Overload."));
        Assert.Equal(!spell, tips.Contains("Clear more levels to unlock the spell."));
        if (overload)
        {
            Run("tap OverloadWindow/content/close");
            Engine.Wait(0.5f);
            Assert.False(Shown("OverloadWindow"));
        }

        // A second tap on skillBook closes the menu.
        Run("tap skillBook");
        Engine.Wait(0.5f);
        Assert.False(Shown("SkillBook/menu"));
        AssertNoErrors();
    }
}
