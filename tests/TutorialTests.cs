/*
 * Tests walk the tutorial stage by stage by booting the game with saved prefs that pick a stage,
 * driving it with scripted taps, drags and waits, and asserting which masks, arrows and typed tip
 * lines appear and how the stage counter in PlayerPrefs "Tutorial" moves. BootMenu reaches the
 * main menu and lets a test edit the profile while scene 1 is still up. BootBattle builds on
 * BootMenu and loads the battle scene directly. ShortLevel swaps in a tiny first level so that
 * WinBattle's volleys can end the fight quickly. WaitTyped synchronises each step with the
 * typewriter effect of the tips text.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
    static TutorialManager Manager => TutorialManager.Instance;

    /// <summary>
    /// Stage values seen below are 0 before the first battle, 1 to 9 through the steps, 100 once
    /// the tutorial has ended, and -5 between tapping fight on level two and that battle loading.
    /// </summary>
    static int Stage => PlayerPrefs.GetInt("Tutorial");

    static bool Masked => Manager.HasTutorialThisLevel;

    /// <summary>
    /// Read again on every access, so while a line is still being typed it holds a prefix of that
    /// line.
    /// </summary>
    static string Tips => Manager.tutorialTipsText.GetComponent<Text>().text;

    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();

    /// <summary>
    /// GameObject.Find only returns active objects, and a name containing slashes is matched
    /// against the hierarchy path.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>Runs frames until the tips show the whole line of the given index, failing after the given seconds.</summary>
    static void WaitTyped(int line, float seconds = 8)
    {
        string text = Manager.dialogueContent[line];
        // At the default of 8 seconds this polls at most 480 frames. The condition is checked
        // before each frame, so a line that is already fully typed costs no frames.
        for (int i = 0; i < seconds * 60 && Tips != text; i++) Engine.Frame();
        // If time runs out, the assert fails with the expected line and the partial text.
        Assert.Equal(text, Tips);
        Run("wait 0.2");
    }

    /// <summary>Starts the main menu at a tutorial stage; the profile is changed before the menu loads.</summary>
    void BootMenu(int stage, Action<UserProfiles> profile = null)
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", stage));
        // Stopping in scene 1 lets the profile hook run before the menu scene reads the profile.
        WaitForScene(1, 1);
        // With no hook, the profile is left as it was loaded.
        profile?.Invoke(Profile);
        WaitForScene(2);
        Engine.Frame();
    }

    /// <summary>Enters the battle of a level (from 0) at a tutorial stage, as Fight does.</summary>
    void BootBattle(int stage, int level)
    {
        // Both level indexes are set, so the menu position and the battle that is played refer to
        // the same level.
        BootMenu(stage, p => { p.curLevelIndex = level; p.curGameLevelIndex = level; });
        GameContext.Instance.ApplyAllSpecialUpgrade();
        Engine.LoadNow(3);
    }

    /// <summary>A short first level: two goblins in the middle and no rounds after them.</summary>
    static void ShortLevel() => GameContext.Instance.levelTable.levels[0] = new LevelData
    {
        speed = 1, needKill = 2, stamina = 2, hpRequirement = 10,
        star1reward = new AchievementReward(), star2reward = new AchievementReward(), star3reward = new AchievementReward(),
        preSpawnMobs = new System.Collections.Generic.List<System.Collections.Generic.List<int>> { new System.Collections.Generic.List<int> { 0, 0, 1, 1, 0, 0 } },
        mobDeploy = new System.Collections.Generic.List<System.Collections.Generic.List<int>>(),
    };

    /// <summary>Shoots volleys straight up until the battle is won, failing after the given volleys.</summary>
    static void WinBattle(int volleys = 15)
    {
        // The loop stops as soon as IsWin is true, so an already-won battle fires no volleys.
        for (int i = 0; i < volleys && !TestGameManager.instance.currentLevelResult.IsWin; i++)
        {
            Run("press 540 1200");
            // The drag ends below and slightly right of the press point.
            Run("drag 560 1500");
            Run("release");
            // Waits up to 1200 frames for the shot to finish before the next volley.
            for (int f = 0; f < 1200 && BulletsManager.instance.IsShooting; f++) Engine.Frame();
            Run("wait 0.6");
        }
        Assert.True(TestGameManager.instance.currentLevelResult.IsWin);
    }

    [Fact]
    public void FirstBattleShowsEnemiesDefenceAndComboThenTheShotAndItsWinLeadsToTheMenuStage()
    {
        // Only WatchedPlot is set, so Tutorial and Tutorial1 read as 0, the PlayerPrefs default.
        Boot(("WatchedPlot", 1));
        WaitForScene(1, 1);
        ShortLevel();
        WaitForScene(3);
        Assert.Equal(0, Stage);
        // The first window must not be up after 1 second but must be up after 2.2 seconds.
        Run("wait 1");
        Assert.False(Masked);
        Run("wait 1.2");
        Assert.True(Masked);
        Assert.True(Shown("windowMaskPos/windowMask_2Enemies(Clone)"));
        // dialogueContent[0] starts with Tips but differs from it, meaning the line is still being
        // typed.
        Assert.StartsWith(Tips, Manager.dialogueContent[0]);
        Assert.NotEqual(Manager.dialogueContent[0], Tips);
        // A tap during typing must leave the first window in place.
        Run("tap FullScreenTranslucentBlack");
        Assert.True(Shown("windowMask_2Enemies(Clone)"));

        WaitTyped(0);
        Assert.True(Shown("ArrowTipsPos/Arrow2Enemies(Clone)"));
        Run("tap FullScreenTranslucentBlack");
        Run("wait 1");
        // Each tap after a fully typed line replaces the previous window and arrow with the next
        // pair.
        Assert.True(Shown("windowMask_DefenceBar(Clone)") && Shown("ArrowDefence(Clone)") && !Shown("windowMask_2Enemies(Clone)"));
        WaitTyped(1);
        Run("tap FullScreenTranslucentBlack");
        Run("wait 1");
        Assert.True(Shown("windowMask_ComboRewardBar(Clone)") && Shown("ArrowComboBar(Clone)"));
        // The combo mask is placed exactly on the combo bar.
        Assert.Equal(GameObject.Find("comboBar").transform.position, GameObject.Find("windowMask_ComboRewardBar(Clone)").transform.position);
        WaitTyped(2);
        Run("tap FullScreenTranslucentBlack");
        Run("wait 1");
        // After the last window, the shot guide replaces all masks.
        Assert.True(Shown("shootTrack") && Shown("Thumb") && !Shown("windowMaskPos"));
        WaitTyped(3);

        Run("wait 1.5");
        Run("press 540 1200");
        Run("drag 560 1500");
        // Starting the drag alone lifts the mask and hides the track, before release.
        Assert.False(Masked);
        Assert.False(Shown("shootTrack"));
        Run("release");
        Assert.True(BulletsManager.instance.IsShooting);

        WinBattle();
        // Winning marks Tutorial1 done, moves the stage to 1 and hands over to the main-scene
        // step.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Tutorial1"), Stage));
        Assert.IsType<TutorialClass2_MainScene>(Manager.TutorialClass);
    }

    [Fact]
    public void FirstBattleLostPlaysTheWinFlowOnTheLosePanelWhoseExitLeadsToTheMenuStage()
    {
        Boot(("WatchedPlot", 1));
        WaitForScene(3);
        Run("wait 3");
        // Errors are cleared so that only errors raised by the loss flow are checked.
        Engine.Errors.Clear();
        HeroController.instance.takeDamage(9999, null);
        Run("wait 9");
        Assert.Empty(Engine.Errors);
        // A loss leaves the same prefs that a win does.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Tutorial1"), Stage));
        Run("tap LosePanel/exitBtn");
        WaitForScene(2);
        Assert.IsType<TutorialClass2_MainScene>(Manager.TutorialClass);
        WaitTyped(4);
    }

    [Fact]
    public void MenuStageLiftsTheChapterTheFirstLevelAndFightIntoTheBounceBattle()
    {
        BootMenu(1);
        Assert.True(Masked);
        var chapter = GameObject.Find("ChapterEnterMapBtn").GetComponent<Button>();
        // Lifted buttons are reparented under TutorialFirstButtonPos and moved back to their
        // normal parent once tapped.
        Assert.Equal("TutorialFirstButtonPos", chapter.transform.parent.name);
        Assert.False(chapter.enabled);
        WaitTyped(4);
        Assert.True(Shown("ArrowChapter(Clone)"));

        Run("tap FullScreenTranslucentBlack");
        WaitTyped(5);
        Assert.True(chapter.enabled && Shown("ThumbMainMenu/hand"));
        Assert.False(Shown("ArrowChapter(Clone)"));
        Run("tap ChapterEnterMapBtn");
        Assert.Equal("Content", chapter.transform.parent.name);
        Assert.True(Shown("ChapterMaps/Chapter1/Map"));
        Run("wait 0.5");
        Assert.Equal("TutorialFirstButtonPos", Manager.Chapter1Level1Button().transform.parent.name);
        Run("tap Level1");
        Assert.Equal("Map", Manager.Chapter1Level1Button().transform.parent.name);
        // Tapping the level does not advance the stage; tapping fight does.
        Assert.Equal(1, Stage);
        Run("wait 0.4");
        Assert.Equal("TutorialFirstButtonPos", GameObject.Find("fightBtn").transform.parent.name);
        Run("tap fightBtn");
        Assert.Equal(2, Stage);
        Assert.False(Masked);
        Assert.Equal("selectSkillPanel", Manager.fightBtn.transform.parent.name);
        WaitForScene(3);
        Run("frames 2");
        // The manager switches to the bounce step only after the battle scene has run 2 frames.
        Assert.Equal("TutorialClass3", Manager.TutorialClass.GetType().Name);
        Assert.True(Masked);
    }

    [Fact]
    public void BounceStageShowsTheTrackForASecondAndTheWinAfterItsShotGoesToTheReward()
    {
        BootMenu(2);
        // ShortLevel is applied after the menu loads but before the battle is loaded by hand.
        ShortLevel();
        GameContext.Instance.ApplyAllSpecialUpgrade();
        Engine.LoadNow(3);
        Engine.Frame();
        Assert.True(Masked);
        Assert.True(Shown("windowMask_BounceUseEnemies(Clone)"));
        WaitTyped(7);
        Run("wait 0.3");
        Run("tap FullScreenTranslucentBlack");
        Run("wait 1");
        Assert.True(Masked && Shown("BounceTrack"));
        // While the bounce track shows, the overlay is fully transparent; it is gone 0.5 seconds
        // later.
        Assert.Equal(Color.clear, Manager.FullScreenTranslucentBlack.GetComponent<Image>().color);
        Run("wait 0.5");
        Assert.False(Masked || Shown("BounceTrack"));

        Run("press 540 1200");
        Run("drag 560 1500");
        // Aiming sets TutorialClass3 to 1 and darkens the overlay again.
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialClass3"));
        Assert.NotEqual(Color.clear, Manager.FullScreenTranslucentBlack.GetComponent<Image>().color);
        Run("release");
        WinBattle();
        // Winning this battle moves to stage 3 and sets TutorialClass3 to -1.
        Assert.Equal((3, -1), (Stage, PlayerPrefs.GetInt("TutorialClass3")));
    }

    [Fact]
    public void RewardStageGivesGoldAndStonesThenTheUpgradeWalkthroughEndsWithAnUpgrade()
    {
        BootMenu(3);
        // At stage 3 the menu is unmasked until the chapter button is tapped.
        Assert.False(Masked);
        Run("tap ChapterEnterMapBtn");
        Assert.True(Masked);
        WaitTyped(8);
        Run("tap FullScreenTranslucentBlack");
        WaitTyped(9);
        Run("wait 1");
        Run("tap FullScreenTranslucentBlack");
        Assert.False(Masked);
        // The reward is 500 gold and 10 stones, and the stage moves to 4 in the same tap.
        Assert.Equal((500, 10), (Profile.gold, Profile.dmgStone));
        Assert.Equal(4, Stage);
        Assert.True(Shown("Titles/NewbieAward"));
        // The display lists the reward amounts in that order.
        Assert.Equal(new[] { "500", "10" }, GameObject.Find("PlayerGetAssetDisplay").GetComponentsInChildren<ContentObj>().Select(c => c.m_text.text));

        Run("wait 1");
        Run("tap ScreenBtn");
        Run("wait 0.5");
        Assert.True(Masked && Shown("CanvasTutorial/GoUpgrade"));
        // The hand is placed on the GoUpgrade button.
        Assert.Equal(Manager.GoUpgrade.transform.position, Manager.animaThumbSpine.transform.position);
        Run("tap GoUpgrade");
        Assert.True(Shown("CharacterPanel") && !Shown("CanvasTutorial/GoUpgrade"));
        Run("wait 0.5");
        Assert.True(Shown("windowMask_SkillUpgradeBar(Clone)"));
        WaitTyped(11);
        Run("tap FullScreenTranslucentBlack");
        WaitTyped(12);
        Assert.Equal("TutorialFirstButtonPos", GameObject.FindGameObjectWithTag("HpUpgradeCardButton").transform.parent.name);
        Assert.Equal(new Vector3(-191, -413, 0), Manager.animaThumbSpine.transform.localPosition);

        Run("tap levelUpButton");
        // The upgrade spends all of the reward and raises bullet level to 1.
        Assert.Equal((0, 0, 1), (Profile.gold, Profile.dmgStone, Profile.bulletLevel_aoshu));
        Assert.Equal(4, Stage);
        Run("wait 1.1");
        // The stage reaches 5 only after a delay of under 1.1 seconds, and the card is then
        // returned to its panel.
        Assert.Equal(5, Stage);
        Assert.Equal("BallDamage", GameObject.FindGameObjectWithTag("HpUpgradeCardButton").transform.parent.name);
    }

    [Fact]
    public void AfterTheUpgradeTheMenuLeadsToLevelTwoAndItsBattleHandsOnToTheSkillStage()
    {
        BootMenu(5, p => { p.curLevelIndex = 1; p.encodedLevelResult = "70" + new string('9', 299); });
        // Stage 5 resumes on the character panel.
        Assert.True(Masked && Shown("CharacterPanel"));
        WaitTyped(13);
        Assert.Equal("TutorialFirstButtonPos", Manager.BattleBtn().transform.parent.name);
        Run("tap TutorialFirstButtonPos/button");
        Assert.True(Shown("ChapterOverview") && !Shown("CharacterPanel"));
        Assert.Equal("chooseLevel", Manager.BattleBtn().transform.parent.name);
        Assert.Equal("TutorialFirstButtonPos", GameObject.Find("ChapterEnterMapBtn").transform.parent.name);
        Run("tap ChapterEnterMapBtn");
        Assert.Equal("TutorialFirstButtonPos", Manager.Chapter1Level2Button().transform.parent.name);
        Run("tap Level2");
        Assert.Equal("TutorialFirstButtonPos", GameObject.Find("fightBtn").transform.parent.name);
        Run("tap fightBtn");
        // Fight sets a negative stage, which becomes 6 once the battle scene runs.
        Assert.Equal(-5, Stage);
        Assert.False(Masked);
        WaitForScene(3);
        Run("frames 2");
        Assert.Equal(6, Stage);
        Assert.Equal(1, Profile.curGameLevelIndex);
        // The level-two battle shows no tutorial within 4 seconds.
        Run("wait 4");
        Assert.False(Masked);
    }

    /// <summary>
    /// Rows: reaching level index 4 unlocks the magic ball, and the spell needs both level index 11
    /// and the Level10 pref. Without these, the stage stays put and no notice appears.
    /// </summary>
    [Theory]
    [InlineData(6, 3, false, null, 6)]
    [InlineData(6, 4, false, "UnlockMagicBall(Clone)", 7)]
    [InlineData(8, 11, false, null, 8)]
    [InlineData(8, 11, true, "UnlockSpell(Clone)", 9)]
    public void ANewSkillIsShownOnTheMapOnceItsLevelIsPassed(int stage, int reached, bool level10Passed, string notice, int next)
    {
        // Set before booting, so that the menu reads it.
        if (level10Passed) PlayerPrefs.SetString("Level10", "Passed");
        BootMenu(stage, p => p.curLevelIndex = reached);
        Run("tap ChapterEnterMapBtn");
        Run("frames 2");
        Assert.Equal(next, Stage);
        Assert.Equal(notice != null, Shown("PlayerGetAssetDisplay/Panel"));
        if (notice != null)
        {
            Assert.True(Shown("Titles/NewSkill"));
            // The new notice must be the second child under its parent.
            Assert.Equal(1, GameObject.Find(notice).transform.GetSiblingIndex());
        }
    }

    [Fact]
    public void OverloadStagePointsAtTheButtonAndItsPressGoesOnToTheSpellUnlock()
    {
        BootBattle(7, 4);
        // As in the first battle, the step is hidden at 1 second and shown by 2.2 seconds.
        Run("wait 1");
        Assert.False(Masked);
        Run("wait 1.2");
        Assert.True(Masked && Shown("ThumbMainMenu/hand"));
        Assert.Equal(new Vector3(-220, -463, 0), Manager.animaThumbSpine.transform.localPosition);
        WaitTyped(14);
        Run("tap GZButton");
        Assert.Equal(8, Stage);
        // Pressing the button advances to stage 8, clears the hint and switches to SuperMode,
        // while normal shooting still works.
        Assert.False(Masked || Shown("ThumbMainMenu/hand"));
        Assert.IsType<SuperMode>(TestGameManager.instance.CurMode);
        Run("press 540 1200");
        Run("drag 560 1500");
        Run("release");
        Assert.True(BulletsManager.instance.IsShooting);
    }

    [Fact]
    public void SpellStageShowsTheCastOnAnEnemyAndTheNextAimEndsTheTutorial()
    {
        BootBattle(9, 11);
        Run("wait 2.2");
        Assert.True(Masked);
        Assert.Equal(new Vector3(228, -456, 0), Manager.animaThumbSpine.transform.localPosition);
        WaitTyped(15);
        Run("tap SpellButton");
        Assert.False(Masked);
        Assert.True(Shown("SpellAnimation/parent"));
        Assert.IsType<SkillMode>(TestGameManager.instance.CurMode);
        // Tapping the spell enters SkillMode, but the stage stays at 9 until after the cast.
        Assert.Equal(9, Stage);

        // A press and release with no drag casts the spell.
        Run("press 540 1500");
        Run("release");
        Run("wait 2");
        Assert.IsType<NormalMode>(TestGameManager.instance.CurMode);
        Run("press 540 1200");
        Run("drag 560 1500");
        // The next aim after the cast ends the tutorial at stage 100.
        Assert.Equal(100, Stage);
        Assert.IsType<EndTutorial>(Manager.TutorialClass);
        Assert.False(Shown("CanvasTutorial") || Shown("SpellAnimation/parent"));
    }

    /// <summary>
    /// One level past the overload battle (4 to 5) and one short of the spell battle (11 to 10): at
    /// these levels no step shows and the stage stays unchanged.
    /// </summary>
    [Theory]
    [InlineData(7, 5)]
    [InlineData(9, 10)]
    public void SkillStagesWaitForTheLevelAfterTheUnlock(int stage, int level)
    {
        BootBattle(stage, level);
        Run("wait 3");
        Assert.False(Masked);
        Assert.Equal(stage, Stage);
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void FullUnlockOrSkipEndsTheTutorialBeforeTheFirstBattle(bool fullUnlock, bool skip)
    {
        Boot(("WatchedPlot", 1));
        WaitForScene(1, 1);
        // Each flag alone is set between scene 1 and the battle, and must end the tutorial before
        // any window shows.
        GameContext.Instance.isFullUnlock = fullUnlock;
        GameContext.Instance.skipTutorial = skip;
        WaitForScene(3);
        Run("wait 4");
        Assert.Equal((1, 100), (PlayerPrefs.GetInt("Tutorial1"), Stage));
        Assert.IsType<EndTutorial>(Manager.TutorialClass);
        Assert.False(Masked);
    }
}
