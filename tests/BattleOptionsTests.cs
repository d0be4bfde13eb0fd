/*
 * Drives the battle's options menu through taps. The dropdown opens, music and sound each turn off
 * and back on, restart reloads the battle scene, and the world-map button leaves for scene 1
 * before scene 2 follows. A second test checks that the Escape key asks before quitting.
 */
using UnityEngine;
using Xunit;

public class BattleOptionsTests : GameTest
{
    void StartBattle()
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(2);
        Engine.LoadNow(3);
        Run("wait 4.5");
    }

    /// <summary>
    /// Read fresh on each use from the main camera; its enabled flag is what the music toggle
    /// switches.
    /// </summary>
    static AudioSource Music => Camera.main.GetComponent<AudioSource>();

    [Fact]
    public void OptionsTurnMusicAndSoundOffAndOnAndLeave()
    {
        StartBattle();
        Run("tap options");
        Assert.True(Object.FindObjectOfType<OptionDropDownBtnList>().animator.GetBool("isOn"));
        Run("tap OptionDropDownBtnList/music");
        Run("tap OptionDropDownBtnList/sound");
        Assert.False(Music.enabled);
        Assert.False(SoundManager.instance.SoundOn);
        Run("tap OptionDropDownBtnList/music");
        Run("tap OptionDropDownBtnList/sound");
        Assert.True(Music.enabled && SoundManager.instance.SoundOn);

        Run("tap restart");
        Assert.Equal(3, SceneIndex);
        Run("wait 4.5");
        Run("tap worldMap");
        Assert.Equal(1, SceneIndex);
        WaitForScene(2);
    }

    [Fact]
    public void BackKeyOnTheFirstLevelAsksToQuit()
    {
        StartBattle();
        // The Escape key opens the exit confirmation under CanvasTutorial, and tapping excitNo
        // removes the window again.
        Run("key Escape");
        Assert.True(GameObject.Find("CanvasTutorial/ConfirmExitWindow(Clone)/uiObjs") != null);
        Run("tap excitNo");
        Assert.True(GameObject.Find("ConfirmExitWindow(Clone)") == null);
    }
}
