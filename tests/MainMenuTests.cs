using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    /// <summary>Starts past the plot and the first battle, on the main menu.</summary>
    void BootMenu(params (string key, int value)[] prefs)
    {
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Boot(("WatchedPlot", 1), ("Tutorial1", 1));
        WaitForScene(2);
        Engine.Frame();
    }

    static GameObject Find(string name) => GameObject.Find(name);

    static bool Shown(string name) => Find(name) != null;

    [Fact]
    public void TabsAndChapterButtonsSwitchPages()
    {
        BootMenu();
        Assert.True(Shown("ChapterOverview"));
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

        Run("tap ChapterEnterMapBtn3");
        Assert.Equal(2, GameInfo.ChapterID);
        Assert.Equal(2, PlayerPrefs.GetInt("LastPlayingChapter"));
        Assert.True(Shown("ChooseLevelMap/ChapterMaps/Chapter3") && !Shown("Chapter1"));
        Assert.False(Shown("TopPanel") || Shown("BottomPanel") || Shown("ChapterOverview"));
        Run("tap backToMainUI_btn");
        Assert.True(Shown("ChapterOverview") && Shown("TopPanel") && Shown("BottomPanel"));
    }
}
