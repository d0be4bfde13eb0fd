/*
 * Plays level 0's battle to its end in the headless engine and checks stars, rewards, saved
 * progress and the panels that follow. StartBattle boots to the menu and lets a test change the
 * profile. It then pays 2 stamina, loads scene 3 directly and clears the errors, so NoEndErrors
 * judges only what comes after the intro. Win ends rounds by killing the mobs or letting them
 * through until the LevelResult reports a win, and Hurt damages the hero to shape the stars or to
 * lose. Tests also cover reviving, replaying with and without stamina, and the top bar's store
 * buttons.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleEndTests : GameTest
{
    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();

    /// <summary>Boots to the main menu, pays the level's stamina and enters its battle as the Fight button does.</summary>
    void StartBattle(int level, Action<UserProfiles> profile = null)
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(2);
        Profile.curGameLevelIndex = level;
        // The callback runs before stamina is paid, so the 2 comes out of whatever stamina it
        // sets: 2 leaves 0 in the buy-panel test, and the default leaves 8.
        profile?.Invoke(Profile);
        GameContext.Instance.DeDuctStamina(2);
        GameContext.Instance.ApplyAllSpecialUpgrade();
        Engine.LoadNow(3);
        // 4.5 s outlasts the intro banners, which the intro test in BattleExtrasTests shows gone
        // by then.
        Run("wait 4.5");
        // Errors from booting and from the intro are dropped here.
        Engine.Errors.Clear();
    }

    /// <summary>
    /// Ends each round as a volley that clears the field does, the mobs killed or (kill false) let
    /// through the bottom, until the battle is won; then the win animation and the stars play.
    /// </summary>
    static void Win(bool kill = true, Action won = null)
    {
        // At most 10 rounds; a battle still not won after them falls through to the checks, which
        // then fail.
        for (int i = 0; i < 10 && !TestGameManager.instance.currentLevelResult.IsWin; i++)
        {
            // A copy is iterated, so mobs leaving enemyList as they die cannot break the loop.
            foreach (var mob in GridManager.instance.enemyList.ToArray())
            {
                if (kill) mob.die(); else mob.BottomDie();
            }
            Run("wait 1");
            if (!TestGameManager.instance.currentLevelResult.IsWin) TestGameManager.instance.startNextRound();
            Run("wait 0.5");
        }
        won?.Invoke();
        Run("wait 9");
    }

    static void Hurt(int damage) => HeroController.instance.takeDamage(damage, null);

    /// <summary>
    /// FindObjectsOfTypeAll also finds inactive panels, and Single throws unless exactly one has
    /// the id; panel 1 holds the win stars.
    /// </summary>
    static WinLosePaneCallBack Pane(int id) => Resources.FindObjectsOfTypeAll<WinLosePaneCallBack>().Single(p => p.PanelID == id);

    static bool Shown(string path) => GameObject.Find(path) != null;

    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// Counts the active objects among the first three children of objStars, one for each star
    /// shown.
    /// </summary>
    static int StarsShown => Enumerable.Range(0, 3).Count(i => Pane(1).objStars.GetChild(i).gameObject.activeSelf);

    /// <summary>The battle end's own scripts threw nothing (other issues' parts may still throw in these scenes).</summary>
    static void NoEndErrors() =>
        Assert.DoesNotContain(Engine.Errors, e => e.StackTrace != null && new[]
        {
            "WinLosePane", "LevelResult", "GameContext", "TestGameManager", "GameWinStar", "PiggyBank", "Resurrect",
            "AdMgr", "ADButton", "WinInterfaceGoldBtn", "WinSpineAnimation", "BackFromGameLoading", "EnterGameTip",
        }.Any(e.StackTrace.Contains));

    [Fact]
    public void WinningPaysTheStarsSavesTheLevelAndOpensTheNextOnTheMap()
    {
        StartBattle(0, p => p.gold = 100);
        // The 2 stamina is paid before the battle (8 left) and refunded on the win (10 again).
        Assert.Equal(8, Profile.stamina);
        Win();

        Assert.True(Shown("WinPanel") && Shown("confirmBtn") && !Shown("WinPanel/replayBtn"));
        Assert.Equal(3, StarsShown);
        Assert.Equal("60", Text("AwardDetail/coinRow/coin"));
        Assert.Equal("5", Text("AwardDetail/diamondRow/diamond"));
        Assert.False(Shown("AwardDetail/bookRow"));
        Assert.Equal(10, Profile.stamina);
        // Gold was seeded at 100, so the 60 paid shows as 160.
        Assert.Equal(160, Profile.gold);
        Assert.Equal(5, Profile.diamond);
        Assert.Equal(200, Profile.piggyBankGold);
        Assert.Equal(3, GameContext.Instance.GetLevelStars(0));
        Assert.Equal(1, Profile.curLevelIndex);
        var achieve = GameContext.Instance.GetAchieveProfiles();
        // Each counter records this win; gainGold counts only the 60 earned, not the 100 seeded.
        Assert.Equal((1, 1, 60), (achieve.completeLevel, achieve.perfectCompleteLevel, achieve.gainGold));
        Assert.Equal(160, PlayerPrefs.GetInt("UserProfiles.gold"));
        Assert.StartsWith("70999", PlayerPrefs.GetString("UserProfiles.encodedLevelResult"));

        Run("tap confirmBtn");
        // Confirm passes through scene 5 back to the menu, scene 2, where ChapterText counts the 3
        // stars just won.
        WaitForScene(5);
        WaitForScene(2);
        Run("wait 1");
        Assert.Equal("3/75", Text("ChapterText"));
        Run("tap ChapterEnterMapBtn");
        Assert.True(GameObject.Find("Chapter1/Map/Level2").GetComponent<LevelBtnCtr>().IsPass);
        Assert.False(GameObject.Find("Chapter1/Map/Level3").GetComponent<LevelBtnCtr>().IsPass);
        NoEndErrors();
    }

    [Theory]
    // first clear: the star reward; a replay that does not beat the best: 30 gold and the best kept
    [InlineData(true, false, '0', 3, 60)]
    [InlineData(true, true, '0', 2, 40)]
    [InlineData(false, true, '0', 1, 20)]
    [InlineData(true, false, '7', 3, 30)]
    [InlineData(false, true, '3', 1, 30)]
    [InlineData(true, true, '1', 2, 40)]
    public void StarsAndRewardFollowKillsHpAndTheBest(bool kill, bool hurt, char best, int stars, int gold)
    {
        StartBattle(0, p =>
        {
            // The first two characters of encodedLevelResult become best and '0'; the check below
            // reads best through "0137".IndexOf, so '0', '1', '3' and '7' stand for 0, 1, 2 and 3
            // stars.
            p.encodedLevelResult = best + "0" + p.encodedLevelResult.Substring(2);
            p.curLevelIndex = 1;
        });
        // Killing all mobs unhurt gives 3 stars, killing them hurt gives 2, and letting them
        // through hurt gives 1.
        if (hurt) Hurt(1);
        Win(kill);

        Assert.Equal(stars, StarsShown);
        // With best '0', gold is 20 per star; a best of '7' or '3' is not beaten and pays a flat
        // 30; a best of '1' is beaten by 2 stars and pays their 40.
        Assert.Equal(gold.ToString(), Text("AwardDetail/coinRow/coin"));
        Assert.Equal(gold, Profile.gold);
        // The saved stars are the higher of those earned and the previous best.
        Assert.Equal(Math.Max(stars, "0137".IndexOf(best)), GameContext.Instance.GetLevelStars(0));
        // The replay button appears only on a 1-star win.
        Assert.Equal(stars == 1, Shown("WinPanel/replayBtn"));
        Assert.Equal(1, Profile.curLevelIndex);
        NoEndErrors();
    }

    [Fact]
    public void AHealAfterTheLastKillChangesNoStarOfTheResult()
    {
        StartBattle(0);
        Hurt(1);
        // The heal comes after the win is settled, before the stars play, and the result keeps the
        // 2 stars of a hurt hero.
        Win(won: () => HeroController.instance.GetHeal(4));
        Assert.Equal(2, StarsShown);
        Assert.Equal(2, GameContext.Instance.GetLevelStars(0));
        Assert.Equal("40", Text("AwardDetail/coinRow/coin"));
        Assert.Equal(40, Profile.gold);
        NoEndErrors();
    }

    [Fact]
    public void InfiniteStaminaIsNotRefunded()
    {
        StartBattle(0, p => p.isInfinitePower = 1);
        Win();
        // With infinite power the 2 paid is not refunded, so stamina stays at 8.
        Assert.Equal(8, Profile.stamina);
        Assert.Equal(60, Profile.gold);
    }

    [Fact]
    public void LosingEarnsNoStarAndKeepsTheLevelClosed()
    {
        StartBattle(0);
        Hurt(10);
        var result = TestGameManager.instance.currentLevelResult;
        // GetStar gives one flag per star; the first is false after a loss.
        bool[] flags = result.GetStar(out int stars);
        Assert.False(result.IsWin || flags[0]);
        Run("wait 9");
        Assert.True(Shown("LosePanel"));
        Assert.Equal(0, GameContext.Instance.GetLevelStars(0));
        Assert.Equal(0, Profile.curLevelIndex);
        Assert.Equal(8, Profile.stamina);
        NoEndErrors();
    }

    [Fact]
    public void DiamondsReviveTheHeroThenWithoutThemTheLosePanelOpens()
    {
        StartBattle(0, p => p.diamond = 20);
        Hurt(10);
        // The revive offer is not there 1.5 s after the death, but it is by 2.5 s.
        Run("wait 1.5");
        Assert.False(Shown("Resurrection(Clone)"));
        Run("wait 1");
        Assert.True(Shown("ResurrectLocation/Resurrection(Clone)") && Shown("ResurrectBtn") && !Shown("GrayButton"));
        Assert.Equal("10", Text("ResurrectBtn/diamond"));

        Run("tap ResurrectBtn");
        Run("wait 6");
        // The revive costs 10 diamonds: 20 leaves 10, saved at once, and the hero is back at 10
        // hp.
        Assert.Equal(10, Profile.diamond);
        Assert.Equal(10, PlayerPrefs.GetInt("UserProfiles.diamond"));
        Assert.Equal(10, HeroController.instance.hp);
        Assert.False(Shown("Resurrection(Clone)") || Shown("LosePanel"));
        // An aim line after press and drag shows that the battle goes on after the revive.
        Run("press 540 1200");
        Run("drag 140 900");
        Assert.True(TestGameManager.instance.aimLine.gameObject.activeSelf);
        Run("release");

        // With no diamonds, the second death offers only the grey button, which leaves the hero at
        // 0 hp.
        Profile.diamond = 0;
        Hurt(10);
        Run("wait 2.5");
        Assert.True(Shown("GrayButton") && !Shown("ResurrectBtn"));
        Run("tap GrayButton");
        Assert.Equal(0, HeroController.instance.hp);
        Run("wait 5");
        Assert.False(Shown("Resurrection(Clone)"));
        Assert.True(Shown("LosePanel"));
        NoEndErrors();
    }

    [Fact]
    public void ClosingTheReviveOfferOpensTheLosePanel()
    {
        StartBattle(0, p => p.diamond = 20);
        Hurt(10);
        Run("wait 2.5");
        Run("tap CloseBtn");
        Run("wait 0.5");
        Assert.True(Shown("LosePanel") && !Shown("Resurrection(Clone)"));
        // Closing the offer spends no diamonds and opens the lose panel.
        Assert.Equal(20, Profile.diamond);
        Assert.Equal(0, HeroController.instance.hp);
        NoEndErrors();
    }

    [Fact]
    public void TheReviveAdBringsTheHeroBackWithPartOfItsHp()
    {
        StartBattle(0);
        Hurt(10);
        Run("wait 2.5");
        Run("tap ADRevive");
        Run("wait 6");
        // The ad revive restores 4 hp, against the 10 of a diamond revive, and stamps
        // lastReviveAdDatetime.
        Assert.Equal(4, HeroController.instance.hp);
        Assert.NotEqual("", Profile.lastReviveAdDatetime);
        Assert.False(Shown("Resurrection(Clone)") || Shown("LosePanel"));
        NoEndErrors();
    }

    [Fact]
    public void TheStarAdGivesFullStarsAndTheGoldAdItsGold()
    {
        // Past the tutorial levels, replaying level 1 with enough kills but a hurt hero: 2 stars.
        StartBattle(0, p =>
        {
            p.curLevelIndex = 5;
            // The first six characters of encodedLevelResult are zeroed, and level 0's book-page
            // rewards are set to 1 for 2 stars and 3 for 3 stars.
            p.encodedLevelResult = "000000" + p.encodedLevelResult.Substring(6);
            GameContext.Instance.levelTable.levels[0].star2reward.bookPageReward = 1;
            GameContext.Instance.levelTable.levels[0].star3reward.bookPageReward = 3;
        });
        Hurt(1);
        Win();
        // A hurt hero wins 2 stars and 40 gold, which offers the star ad and a 100-gold ad.
        Assert.Equal(40, Profile.gold);
        Assert.True(Shown("starAD") && Shown("goldRwdBtn/button"));
        Assert.Equal("100", Text("goldRwdBtn/button/goldNum"));

        Run("tap starAD");
        Run("wait 2");
        Assert.False(Shown("starAD"));
        // The star ad raises the win to 3 stars and tops the pay up to the 3-star reward: 60 gold,
        // 5 diamonds, 3 book pages and a perfect clear.
        Assert.Equal(3, GameContext.Instance.GetLevelStars(0));
        Assert.Equal(3, StarsShown);
        Assert.Equal((60, 5), (Profile.gold, Profile.diamond));
        Assert.Equal("+3", Text("AwardDetail/bookRow/book"));
        Assert.Equal(3, Profile.BookPage);
        Assert.Equal(1, GameContext.Instance.GetAchieveProfiles().perfectCompleteLevel);

        Run("tap goldRwdBtn/button");
        Run("wait 2");
        Assert.False(Shown("goldRwdBtn/button"));
        // The gold ad adds its 100 to the 60, saved and shown on the panel.
        Assert.Equal(160, Profile.gold);
        Assert.Equal(160, PlayerPrefs.GetInt("UserProfiles.gold"));
        Assert.Equal("160", Text("WinPanel/coin/coinText"));
        NoEndErrors();
    }

    [Fact]
    public void ReplaySpendsTheStaminaAgainAndReloadsTheBattle()
    {
        StartBattle(0);
        Hurt(10);
        Run("wait 8");
        Run("tap LosePanel/replayBtn");
        // Replay pays the 2 stamina again (8 to 6) and reloads battle scene 3.
        Assert.Equal(6, Profile.stamina);
        Run("wait 2");
        Assert.Equal(3, SceneIndex);
        Assert.False(Shown("LosePanel"));
        NoEndErrors();
    }

    [Fact]
    public void ReplayWithoutStaminaOpensTheBuyPanelFirst()
    {
        // All of the 2 stamina is spent on the first start, so the replay cannot be paid and the
        // buy panel opens over the lose panel.
        StartBattle(0, p => { p.stamina = 2; p.diamond = 20; });
        Hurt(10);
        Run("wait 8");
        Run("tap LosePanel/replayBtn");
        Run("wait 1");
        Assert.Equal(3, SceneIndex);
        Assert.True(Shown("LosePanel/BuyHpPanel") && Shown("LosePanel/bgPanel"));

        Run("tap BuyBtn");
        Run("tap getStamina/button");
        Run("wait 1");
        // Buying takes stamina from 0 to 10 and diamonds from 20 to 0.
        Assert.Equal((10, 0), (Profile.stamina, Profile.diamond));
        Run("tap LosePanel/BuyHpPanel/closeBtn");
        Assert.False(Shown("LosePanel/BuyHpPanel") || Shown("LosePanel/bgPanel"));

        Run("tap LosePanel/replayBtn");
        Run("wait 2");
        Assert.Equal(8, Profile.stamina);
        Assert.False(Shown("LosePanel"));
        NoEndErrors();
    }

    [Theory]
    [InlineData("coin/addcoinButton")]
    [InlineData("diamond/adddiamondButton")]
    public void TheTopBarsPlusButtonsGoToTheStore(string button)
    {
        StartBattle(0);
        Hurt(10);
        Run("wait 8");
        Run("tap LosePanel/" + button);
        // The plus buttons leave the battle through scene 1 to the menu, scene 2, with the store
        // open.
        WaitForScene(1);
        WaitForScene(2);
        Run("wait 1");
        Assert.True(Shown("storePanel") && Shown("store/active"));
        NoEndErrors();
    }
}
