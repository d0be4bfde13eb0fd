/*
 * Drives the main menu through scripted taps and key presses, then checks what is shown, the user
 * profile and the saved prefs. Each test boots through BootMenu, which writes prefs, skips the
 * plot and the first battle, lets the caller edit the profile while scene 1 is up, and waits for
 * scene 2. Objects are looked up by hierarchy path, so an object that is absent or inactive counts
 * as hidden. One theory builds a bare GameContext to test the level-result string directly: one
 * character a level, 25 levels a chapter, at most 75 stars a chapter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    /// <summary>Starts past the plot and the first battle; the profile is changed before the main menu loads.</summary>
    void BootMenu(Action<UserProfiles> profile = null, params (string key, int value)[] prefs)
    {
        // Prefs are written before Boot so the game finds them on its first load; the plot and
        // tutorial keys go to Boot separately.
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Boot(("WatchedPlot", 1), ("Tutorial1", 1));
        WaitForScene(1, 1);
        // The edit runs after scene 1 is reached and before scene 2 loads, so the main menu builds
        // its views from the edited values.
        profile?.Invoke(Profile);
        WaitForScene(2);
        Engine.Frame();
    }

    /// <summary>
    /// Read through the GameContext singleton on every use, so it always follows the profile object
    /// the context holds at that moment.
    /// </summary>
    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();

    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// GameObject.Find returns null for objects that are missing or inactive, so this also serves
    /// as the visibility check.
    /// </summary>
    static bool Shown(string name) => Find(name) != null;

    /// <summary>
    /// Throws if the object is not found, because GetComponent is then called on null.
    /// </summary>
    static string Text(string name) => Find(name).GetComponent<Text>().text;

    [Fact]
    public void TabsTopBarAndChapterButtonsSwitchPages()
    {
        BootMenu();
        Assert.True(Shown("ChapterOverview"));
        // The choose-level tab starts in its active look, because the chapter overview is the
        // default page.
        Assert.True(Shown("chooseLevel/active") && !Shown("chooseLevel/disable"));

        Run("tap character/button");
        Assert.True(Shown("CharacterPanel") && !Shown("ChapterPanel"));
        Assert.True(Shown("character/active") && Shown("chooseLevel/disable"));
        Run("tap achievement/button");
        Assert.True(Shown("AchievementPanel") && !Shown("CharacterPanel"));
        Run("tap store/button");
        Assert.True(Shown("storePanel") && Shown("store/active") && !Shown("achievement/active"));
        Run("tap chooseLevel/button");
        Assert.True(Shown("ChapterOverview") && !Shown("storePanel"));
        // The top bar's coin button also opens the store page.
        Run("tap coin/button");
        Assert.True(Shown("storePanel"));
        Run("tap chooseLevel/button");
        // Settings opens over the page together with a background panel.
        Run("tap Setting");
        Assert.True(Shown("SetPanel") && Shown("BgPanel"));

        // The first chapter button has no number and the others start at 2, while ChapterID and
        // LastPlayingChapter count from 0: button 3 gives 2.
        Run("tap ChapterEnterMapBtn3");
        Assert.Equal(2, GameInfo.ChapterID);
        Assert.Equal(2, PlayerPrefs.GetInt("LastPlayingChapter"));
        Assert.True(Shown("ChooseLevelMap/ChapterMaps/Chapter3") && !Shown("Chapter1"));
        // The chapter map hides the top bar, the bottom bar and the overview, and its back button
        // brings all three back.
        Assert.False(Shown("TopPanel") || Shown("BottomPanel") || Shown("ChapterOverview"));
        Run("tap backToMainUI_btn");
        Assert.True(Shown("ChapterOverview") && Shown("TopPanel") && Shown("BottomPanel"));
        Run("tap ChapterEnterMapBtn");
        Assert.Equal(0, GameInfo.ChapterID);
        Assert.True(Shown("ChapterMaps/Chapter1/Map/Level1"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Back2ShopOpensTheStoreOnArrival(bool diamond)
    {
        // Set by a battle's + buttons before the way back to the main menu.
        BootMenu(p =>
        {
            // The diamond row sets only the diamond flag and the coin row only the coin flag; the
            // assertion expects the store page either way.
            Back2Shop.gotoDiamondShop = diamond;
            Back2Shop.gotoCoinShop = !diamond;
        }, ("Tutorial", 100));
        Assert.True(Shown("storePanel") && Shown("store/active") && !Shown("ChapterOverview"));
    }

    [Fact]
    public void TopBarAndChapterStarsShowTheProfile()
    {
        BootMenu(p =>
        {
            p.stamina = 7;
            p.gold = 1234;
            p.diamond = 56;
            // Chapter 1: 3 + 2 + 1 stars; chapter 2: 3 stars on its first level.
            p.encodedLevelResult = "731" + new string('9', 22) + "7" + "0" + new string('9', 275);
        });
        Assert.Equal("7", Text("hp/HpNum"));
        Assert.Equal("1234", Text("coin/CoinNum"));
        Assert.Equal("56", Text("diamond/DiamondNum"));
        // 6 of a possible 75, which is 25 levels at 3 stars each.
        Assert.Equal("6/75", Text("ChapterText"));
        Assert.Equal("3/75", Text("ChapterText2"));
        // Chapter 3 starts at index 50, where the string is all '9', so it has no stars.
        Assert.Equal("0/75", Text("ChapterText3"));

        // Back on the main menu a second time the counters roll from the shown values.
        Profile.diamond = 80;
        // Reloads the main menu; after a second the diamond counter has reached the new value of
        // 80.
        Engine.LoadNow(2);
        Engine.Wait(1);
        Assert.Equal("80", Text("diamond/DiamondNum"));
    }

    /// <summary>
    /// Each row gives the encoded prefix, the level to read, its star count and its three flags.
    /// For example, "95" at level 1 reads '5', giving true,false,true and 2 stars, and the last row
    /// reads '2' at index 25, giving 1 star in the second chapter.
    /// </summary>
    [Theory]
    [InlineData("0", 0, 0, new[] { false, false, false })]
    [InlineData("7", 0, 3, new[] { true, true, true })]
    [InlineData("95", 1, 2, new[] { true, false, true })]
    [InlineData("99999999999999999999999992", 25, 1, new[] { false, true, false })]
    public void LevelResultsDecodeOneCharALevel(string encoded, int level, int stars, bool[] result)
    {
        // A bare GameContext on a new GameObject, outside any scene flow, is enough for the
        // decoding methods.
        var ctx = new GameObject("GameContext").AddComponent<GameContext>();
        // Everything past the prefix is '9', and the checks at level + 1 expect a '9' to decode to
        // null and zero stars.
        ctx.GetUserProfiles().encodedLevelResult = encoded + new string('9', 300);
        Assert.Equal(result, ctx.GetLevelResult(level));
        Assert.Equal(result, ctx.GetLevelResult()[level]);
        Assert.Equal(stars, ctx.GetLevelStars(level));
        // Encoding the flags again gives back the single character that was read.
        Assert.Equal(encoded[level].ToString(), ctx.EncodeLevelResult(result));
        Assert.Equal(level / 25, ctx.GetChapter(level));
        // GetChapterStars counts from 1, so level 25 goes to chapter 2; the '9' characters in the
        // same chapter add nothing.
        Assert.Equal(stars, ctx.GetChapterStars(level / 25 + 1));
        Assert.Null(ctx.GetLevelResult(level + 1));
        Assert.Equal(0, ctx.GetLevelStars(level + 1));
    }

    [Fact]
    public void LevelMapShowsReachedChaptersAndOpensAReachedLevel()
    {
        BootMenu(p =>
        {
            // Progress 27 is the third level of chapter 2, which runs over indices 25 to 49.
            p.curLevelIndex = 27;
            // Levels 0 to 26 have 3 stars, level 27 has '0', and the rest are '9'.
            p.encodedLevelResult = new string('7', 27) + "0" + new string('9', 273);
        }, ("CurrentPlayingChapter1", 2));
        Run("tap ChapterEnterMapBtn3");
        // Chapter 3 starts at index 50, beyond progress 27, so its map shows the lock.
        Assert.True(Shown("Chapter3/Locked") && !Shown("Chapter3/Map"));
        Run("tap backToMainUI_btn");
        Run("tap ChapterEnterMapBtn2");
        Assert.True(Shown("Chapter2/Map") && !Shown("Chapter2/Locked"));
        // Opening chapter 2 saves MapID1 as "Unlock" and leaves MapID2 unwritten.
        Assert.Equal("Unlock", PlayerPrefs.GetString("MapID1"));
        Assert.Equal("", PlayerPrefs.GetString("MapID2"));
        // The map is moved so that the saved level (the third, 500 up the map) sits in the middle.
        Assert.Equal(-500, ((RectTransform)Find("Chapter2/Map").transform).anchoredPosition.y);

        // Level2 of chapter 2 is overall index 25 + 1 = 26, and the chapter's saved level becomes
        // 1.
        Run("tap Chapter2/Map/Level2");
        Assert.Equal(26, Profile.curGameLevelIndex);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentPlayingChapter1"));
        // The level-start panel opens showing the second of its two titles.
        Assert.True(Shown("Canvas/selectSkillPanel") && Shown("BigTitle/Title2") && !Shown("BigTitle/Title1"));
    }

    [Fact]
    public void MapBackButtonLeavesTheBackKeysQuitDialog()
    {
        BootMenu(null, ("Tutorial", 100));
        // Chapter 1's map takes a back-key entry; the back key uses it up.
        Run("tap ChapterEnterMapBtn");
        Run("key Escape");
        Assert.True(Shown("ChapterOverview"));
        // Chapter 3's map takes none, so its back button removes none.
        Run("tap ChapterEnterMapBtn3");
        Run("tap backToMainUI_btn");
        Run("key Escape");
        // With no back-key entry left from the map, Escape falls through to the quit dialog.
        Assert.True(Shown("Canvas/ConfirmExitWindow(Clone)"));
    }

    [Fact]
    public void LockedLevelShakesReachedLevelOpensThePanel()
    {
        // Only index 1 ('0') is reached beyond the first level; index 2 is '9' and locked.
        BootMenu(p => { p.curLevelIndex = 1; p.encodedLevelResult = "70" + new string('9', 299); });
        Run("tap ChapterEnterMapBtn");
        var reached = Find("Chapter1/Map/Level2").transform;
        var locked = Find("Chapter1/Map/Level3").transform;
        Vector3 reachedAt = reached.localPosition, lockedAt = locked.localPosition;
        Run("tap Chapter1/Map/Level3");
        // Tapping a locked level moves its icon and opens no panel.
        Assert.NotEqual(lockedAt, locked.localPosition);
        Assert.False(Shown("Canvas/selectSkillPanel"));
        Engine.Wait(0.5f);
        // After half a second the shaken icon is back at its start position.
        Assert.Equal(lockedAt, locked.localPosition);
        Run("tap Chapter1/Map/Level2");
        // A reached level does not shake, and its tap opens the panel for its own index, 1.
        Assert.Equal(reachedAt, reached.localPosition);
        Assert.True(Shown("Canvas/selectSkillPanel"));
        Assert.Equal(1, Profile.curGameLevelIndex);
    }

    [Fact]
    public void TheMapShownAgainPopsTheFirstLevelInOnceAndALockedLevelShakesOnce()
    {
        BootMenu(p => p.curLevelIndex = 1);
        Run("tap ChapterEnterMapBtn");
        int popped = 0;
        // Counts every time the first level's pop-in animation fires its completion action.
        Find("Chapter1/Map/Level1").GetComponent<UIPanelAnimationCtr>().action.AddListener(() => popped++);
        // Left and shown again while the first level still pops in.
        Engine.Wait(0.3f);
        Run("tap backToMainUI_btn");
        Run("tap ChapterEnterMapBtn");
        Engine.Wait(1);
        // Showing the map again in the middle of the animation starts no second pop, and the one
        // that runs ends at full scale.
        Assert.Equal(1, popped);
        Assert.Equal(Vector3.one, Find("Chapter1/Map/Level1").transform.localScale);
        Run("tap Chapter1/Map/Level3");
        // One shake tween on the icon, not one for each time the map was shown.
        Assert.Equal(1, DG.Tweening.DOTween.Kill(Find("Chapter1/Map/Level3").transform));
    }

    [Fact]
    public void StaminaRecoversOverTimeAndCountsDown()
    {
        // 7 out of a maximum of 10.
        BootMenu(p => p.stamina = 7);
        // Two intervals and ten minutes ago: two points back, fifty minutes to the next.
        PlayerPrefs.SetString("StaminaRecoverTime", DateTime.Now.AddMinutes(-130).ToString());
        // Opens the stamina panel that shows the countdown.
        Run("tap hp/button");
        // Waits past one second so the recovery check has run.
        Engine.Wait(1.1f);
        Assert.Equal(9, Profile.stamina);
        Assert.Equal("9", Text("hp/HpNum"));
        // Either 49 or 50, because the remaining time can fall below fifty minutes by the time of
        // the check.
        Assert.Matches("^(49|50):[0-9][0-9]$", Text("RecoverTime"));
        Assert.Equal("9/10", Text("staminaFill/text"));

        // A whole interval has passed again: stamina reaches the maximum of 10, the saved time is
        // deleted and the panel shows its full state.
        PlayerPrefs.SetString("StaminaRecoverTime", DateTime.Now.AddMinutes(-60).ToString());
        Engine.Wait(1.1f);
        Assert.Equal(10, Profile.stamina);
        Assert.False(PlayerPrefs.HasKey("StaminaRecoverTime"));
        Assert.True(Shown("StaminaFull") && !Shown("RecoverTime"));
    }

    [Fact]
    public void InfiniteStaminaEndsAfter24Hours()
    {
        BootMenu(p =>
        {
            p.isInfinitePower = 1;
            p.stamina = 3;
            // Started 25 hours ago, which is past the 24-hour limit.
            p.startDatetime = DateTime.Now.AddHours(-25).ToString();
        });
        Engine.Wait(1.1f);
        // When it expires, the flag clears, stamina refills to 10, the ad-coin count is set to 4
        // and startDatetime is set again to about now.
        Assert.Equal(0, Profile.isInfinitePower);
        Assert.Equal(10, Profile.stamina);
        Assert.Equal(4, PlayerPrefs.GetInt("ADCoinWatchTimes"));
        Assert.True(DateTime.Now - Convert.ToDateTime(Profile.startDatetime) < TimeSpan.FromMinutes(1));
    }

    /// <summary>
    /// With 25 diamonds, one buy costs 20, gives 10 stamina (5 becomes 15) and uses one of the
    /// three daily buys; 10 diamonds is short, so nothing changes.
    /// </summary>
    [Theory]
    [InlineData(25, 5, 15, 2)]
    [InlineData(10, 10, 5, 3)]
    public void BuyStaminaWithDiamonds(int diamonds, int diamondsAfter, int staminaAfter, int buysLeft)
    {
        BootMenu(p => { p.diamond = diamonds; p.stamina = 5; });
        Run("tap hp/button");
        Assert.True(Shown("BuyHpPanel") && Shown("BuyBtn"));
        Run("tap BuyBtn");
        Assert.Equal(diamonds < 20, Shown("diamondNotEnough"));
        // The confirmation only appears after a buy succeeds, and the tap closes it.
        if (Shown("getStamina")) Run("tap getStamina/button");
        Engine.Wait(1);
        Assert.Equal(diamondsAfter, Profile.diamond);
        Assert.Equal(staminaAfter, Profile.stamina);
        // The default of 3 stands for a daily count that was never written.
        Assert.Equal(buysLeft, PlayerPrefs.GetInt(GameContext.MAX_BUY_STAMINA_TIMES, 3));
        Assert.Equal(diamondsAfter.ToString(), Text("diamond/DiamondNum"));
        Assert.Equal(staminaAfter.ToString(), Text("hp/HpNum"));
        // Saved with the purchase; nothing is saved when none is made.
        Assert.Equal(diamonds < 20 ? 0 : diamondsAfter, PlayerPrefs.GetInt("UserProfiles.diamond"));
    }

    [Fact]
    public void NoBuysLeftGreysTheButtonUntilANewDay()
    {
        // A stored count of 0 means no buys are left today.
        BootMenu(p => { p.diamond = 100; p.stamina = 5; }, (GameContext.MAX_BUY_STAMINA_TIMES, 0));
        Run("tap hp/button");
        Assert.True(Shown("GrayBuyBtn") && !Shown("BuyBtn"));
        Run("tap GrayBuyBtn");
        // The grey button spends no diamonds.
        Assert.Equal(100, Profile.diamond);

        // A last check dated yesterday makes the next daily check reset the count to 3 and store
        // today's day of year.
        Profile.lastCheckDay = DateTime.Today.AddDays(-1).DayOfYear;
        Engine.Wait(1.1f);
        Assert.Equal(3, PlayerPrefs.GetInt(GameContext.MAX_BUY_STAMINA_TIMES));
        Assert.Equal(DateTime.Today.DayOfYear, Profile.lastCheckDay);
        Assert.True(Shown("BuyBtn") && !Shown("GrayBuyBtn"));
    }

    [Theory]
    [InlineData("RedPointCharacter", GameObjectIdentifier.IDName.characterBottom, "character/button")]
    [InlineData("RedPointAchievement", GameObjectIdentifier.IDName.achievment, "achievement/button")]
    public void RedPointGoesWhenItsTabIsOpened(string redPoint, GameObjectIdentifier.IDName tab, string button)
    {
        BootMenu();
        // The same red point is added twice for one tab, yet only one object results, under that
        // tab.
        RedPointPoolManager.Instance.AddRedPointInList(redPoint, GameUITool.Find(tab));
        RedPointPoolManager.Instance.AddRedPointInList(redPoint, GameUITool.Find(tab));
        var points = UnityEngine.Object.FindObjectsOfType<RedPointCtr>();
        Assert.Equal(GameUITool.Find(tab), Assert.Single(points).transform.parent);
        Run("tap " + button);
        // Opening the tab removes every red point.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<RedPointCtr>());
    }

    [Fact]
    public void DebugPanelAddsDiamondsAndUnlocksLevels()
    {
        BootMenu();
        Assert.False(Shown("Scroll"));
        Run("tap debugButton");
        // The input text is set directly; each button then applies its field.
        Find("diamondInput").GetComponent<InputField>().text = "100";
        Run("tap diamondBtn");
        Find("unlockNInput").GetComponent<InputField>().text = "2";
        Run("tap unlockNBtn");
        Engine.Wait(1);
        Assert.Equal(100, PlayerPrefs.GetInt("UserProfiles.diamond"));
        Assert.Equal("100", Text("diamond/DiamondNum"));
        // With 2 entered, the test expects progress 3, the first three levels at '7' followed by
        // '0', and 9 stars in chapter 1.
        Assert.Equal(3, Profile.curLevelIndex);
        Assert.StartsWith("7770999", PlayerPrefs.GetString("UserProfiles.encodedLevelResult"));
        Assert.Equal(9, GameContext.Instance.GetChapterStars(1));
    }
}
