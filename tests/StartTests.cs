/*
 * Follows the start-up scenes: the loading scene's progress bar, the route on a first run through
 * the plot to the tutorial battle or, once both are done, to the main menu, the logo's language
 * and music setting, and the transition scenes that fill a bar before loading the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FreshStartGoesThroughPlotThenTutorialBattle()
    {
        Boot();
        WaitForScene(1, 1);
        var text = GameObject.Find("Canvas/loadingProgressText").GetComponent<Text>();
        string last = text.text;
        // Keeps the last text seen in scene 1 so the bar's final value can be checked after the
        // scene has changed.
        while (SceneIndex == 1) { last = text.text; Engine.Frame(); }
        Assert.Equal("100/100", last);
        // A first run goes from loading to scene 6, then back to 1, which saves WatchedPlot, then
        // to battle scene 3.
        Assert.Equal(6, SceneIndex);
        WaitForScene(1);
        Assert.Equal(1, PlayerPrefs.GetInt("WatchedPlot"));
        WaitForScene(3);
        Assert.True(GameContext.enterGame && GameContext.gaming);
    }

    [Fact]
    public void WatchedPlotAndTutorialGoToMainMenu()
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1));
        WaitForScene(1, 1);
        var text = GameObject.Find("Canvas/loadingProgressText").GetComponent<Text>();
        Engine.Wait(3);
        // Three seconds in, the bar still shows a count out of 100 and scene 1 is still loaded.
        Assert.Matches("^[0-9]+/100$", text.text);
        Assert.Equal(1, SceneIndex);
        WaitForScene(2);
    }

    [Theory]
    [InlineData(0, "EnLogo")]
    [InlineData(2, "ZhLogo")]
    public void LogoFollowsLanguageAndMusicSetting(int language, string shown)
    {
        Boot(("LanguageID", language), ("Music", -1));
        WaitForScene(1, 1);
        Engine.Frame();
        Assert.NotNull(GameObject.Find("Canvas/" + shown));
        // A music value of -1 mutes the logo's audio.
        Assert.Equal(0, Object.FindObjectOfType<LogoCtr>().GetComponentInChildren<AudioSource>().volume);
    }

    [Theory]
    [InlineData(4, 3)]
    [InlineData(5, 2)]
    public void TransitionScenesFillTheirBarThenLoad(int from, int to)
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1));
        Engine.LoadNow(from);
        var text = GameObject.Find("Canvas/loadingProgressText").GetComponent<Text>();
        while (SceneIndex == from && text.text != "100%") Engine.Frame();
        // The loop above also stops if the scene changes before the bar reads 100%, and this
        // assertion then fails.
        Assert.Equal("100%", text.text);
        // Scene 4 leads to scene 3, and scene 5 to scene 2.
        WaitForScene(to, 3);
    }
}
