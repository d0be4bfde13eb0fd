/*
 * Checks parts of the menu and battle UI with the tutorial finished (stage 100): camera fit, where
 * the hero walks after a shot, the star hints on the level panel, and the stamina purchase panes.
 * StartBattle boots to the menu, sets profile fields by name and loads the first battle. WalkTests
 * taps through every menu page and a whole battle, won or lost, and requires that no errors were
 * logged.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UIPiecesTests : GameTest
{
    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();

    /// <summary>Boots to the main menu and enters the first level's battle, its intro over.</summary>
    void StartBattle(params (string key, int value)[] prefs)
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(2);
        // Every kind seen already, so no new-enemy window pauses the battle.
        Profile.mobTipsRecord1 = -1;
        // GetField must find a public field of that exact name holding an int; otherwise SetValue
        // throws.
        foreach (var (key, value) in prefs) typeof(UserProfiles).GetField(key).SetValue(Profile, value);
        GameContext.Instance.ApplyAllSpecialUpgrade();
        Engine.LoadNow(3);
        Run("wait 4.5");
    }

    [Fact]
    public void TheBattleFitsTheScreen()
    {
        StartBattle();
        var cam = Camera.main;
        // 1080x1920 is exactly 9:16: the whole viewport, and 6.4 units across.
        Assert.Equal(new Rect(0, 0, 1, 1), cam.rect);
        // Orthographic size is half the height: 3.2 / 0.5625 ≈ 5.6889, checked to 4 decimals.
        Assert.Equal(3.2f / 0.5625f, cam.orthographicSize, 4);
        // The left edge at -3.2 puts the camera centred on x = 0.
        Assert.Equal(-3.2f, cam.ScreenToWorldPoint(Vector3.zero).x, 3);
        // Not an iPhone X: no fitter, backgrounds kept.
        Assert.Null(GameObject.Find("Canvas").GetComponent<AspectRatioFitter>());
        Assert.False(TutorialUIData.iphoneX);
        var flash = GameObject.Find("FullScreenImage");
        // The flash image keeps a 640x1137 size and stays disabled.
        Assert.Equal(new Vector2(640, 1137), ((RectTransform)flash.transform).sizeDelta);
        Assert.False(flash.GetComponent<Image>().enabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheHeroWalksToWhereTheFirstBallCameBack()
    {
        StartBattle();
        var hero = HeroController.instance.transform;
        Run("press 540 1200");
        // This drag differs from WinBattle's so that the ball returns away from the centre.
        Run("drag 140 600");
        Run("release");
        for (int i = 0; i < 1200 && BulletsManager.instance.IsShooting; i++) Engine.Frame();
        // outPos is a private instance field, read by reflection under this exact name.
        var back = (Vector3)typeof(TestGameManager).GetField("outPos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TestGameManager.instance);
        // Rounded to 1 decimal, the return point must not be 0, so the walk is a real move.
        Assert.NotEqual(0, back.x, 1);
        Run("wait 1");
        Assert.Equal(back.x, hero.position.x, 3);
        Assert.Equal(-6.5f, hero.position.y, 3);
        Assert.Equal("idle", hero.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationState.GetCurrent(0).Animation.Name);
    }

    [Fact]
    public void TheLevelStartPanelsStarHintsShowTheLevelsBestResult()
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(2);
        Profile.curLevelIndex = 1;
        // Level 1 won and all killed, the hero hurt: two of three.
        Profile.encodedLevelResult = "30" + new string('9', 299);
        Run("tap ChapterEnterMapBtn");
        Run("tap Level1");
        foreach (var (spot, lit) in new[] { ("Spot1", true), ("Spot2", true), ("Spot3", false) })
        {
            Assert.Equal(lit, GameObject.Find("selectSkillPanel/" + spot).transform.Find("lightStar").gameObject.activeSelf);
            Assert.Equal(!lit, GameObject.Find("selectSkillPanel/" + spot).transform.Find("darkStar").gameObject.activeSelf);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheBattlesBuyPanelCountsDownAndShowsTheStaminaOnBothPanes()
    {
        StartBattle(("stamina", 0), ("diamond", 20));
        // Stored through DateTime.ToString, so it uses the current culture's format. The regex
        // allows 50 minutes left, or 49 once seconds have passed.
        PlayerPrefs.SetString("StaminaRecoverTime", System.DateTime.Now.AddMinutes(-10).ToString());
        HeroController.instance.takeDamage(10, null);
        Run("wait 8");
        Run("tap LosePanel/replayBtn");
        Run("wait 1");
        Assert.Matches("^(49|50):[0-9][0-9]$", GameObject.Find("LosePanel/BuyHpPanel/RecoverStaminaTip/RecoverTime").GetComponent<Text>().text);
        Run("tap BuyBtn");
        Run("tap getStamina/button");
        Run("wait 1");
        // The purchase sets stamina to 10.
        Assert.Equal(10, Profile.stamina);
        foreach (var pane in new[] { "LosePanel", "WinPanel" })
            Assert.Equal("10", GameObject.Find("Canvas").transform.Find(pane + "/Hp/staminaText").GetComponent<Text>().text);
    }
}

public class WalkTests : GameTest
{
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WalkingTheMenuABattleAndItsEndThrowsNothing(bool win)
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(2);
        foreach (var tap in new[] { "character/button", "achievement/button", "store/button", "chooseLevel/button", "Setting" })
        {
            Run("tap " + tap);
            Run("wait 1");
        }
        Run("key Escape");
        Run("tap hp/button");
        Run("wait 1");
        Run("key Escape");
        Run("tap ChapterEnterMapBtn");
        Run("tap Level2");
        // Tapping Level2 here opens no start panel, while Level1 does.
        Assert.False(Shown("Canvas/selectSkillPanel"));
        Run("tap Level1");
        Run("tap selectSkillPanel/fightBtn");
        WaitForScene(3);
        Run("wait 5");
        // Up to 30 volleys, each followed by 8 seconds, stopping once either end panel shows.
        for (int i = 0; i < 30 && !Shown("WinPanel") && !Shown("LosePanel"); i++)
        {
            Run("press 540 1200");
            Run(win ? "drag 140 600" : "drag 560 1500");
            Run("release");
            if (!win) Run("tap CancelButton");
            Run("wait 8");
        }
        Assert.True(Shown(win ? "WinPanel" : "LosePanel"));
        Run("wait 5");
        Run(win ? "tap confirmBtn" : "tap exitBtn");
        // The end button passes through scene 5 before returning to the menu scene.
        WaitForScene(5);
        WaitForScene(2);
        Run("wait 2");
        // Covers every error logged since boot.
        Assert.Empty(Engine.Errors);
    }
}
