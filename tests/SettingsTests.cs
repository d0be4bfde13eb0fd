/*
 * Covers the settings panel and the back key on the main menu: the music and sound switches and
 * their saved values, the language buttons, the texts, fonts and art that follow the language, and
 * the order in which Escape closes panels before asking to quit. Each test writes its prefs, boots
 * past the plot and the tutorials and waits one frame on the main menu. Results are read from
 * prefs, the config profile and UI objects found by path.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    /// <summary>The main menu past the plot and the tutorial, with the given saved values.</summary>
    void BootMenu(params (string key, int value)[] prefs)
    {
        // Prefs are written before Boot so they are in place when the game first reads them.
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(2);
        Engine.Frame();
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void SettingsSwitchMusicSoundAndLanguage()
    {
        BootMenu();
        Run("tap Setting");
        Assert.Equal("Settings", Text("SetPanel/title"));
        Run("tap musicBtn/button");
        Run("tap soundBtn/button");
        // A tap turns a switch off by saving -1, and the matching volume in the config profile
        // drops to 0.
        Assert.Equal(-1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Sound"));
        var config = GameContext.Instance.GetGameConfigProfiles();
        Assert.Equal((0f, 0f), (config.musicVolume, config.soundVolume));

        // Tip 1 is built in the current language, so the same call after switching gives the
        // German text.
        Assert.Equal("Not enough gold.", GamePopOutTips.Instance.CreatTip(1).GetComponent<TipInGame>().text.text);
        Run("tap languageDisplay");
        Run("tap buttonDe");
        // German is saved as language ID 4.
        Assert.Equal(4, PlayerPrefs.GetInt("LanguageID"));
        Assert.Equal("Nicht genug Gold.", GamePopOutTips.Instance.CreatTip(1).GetComponent<TipInGame>().text.text);
        Assert.Equal("Einstellungen", Text("SetPanel/title"));
        Assert.Equal("Musik", Text("musicLabel"));
        Run("tap buttonZh");
        Assert.Equal(1, PlayerPrefs.GetInt("LanguageID"));
        Assert.Equal("设置", Text("SetPanel/title"));
        // Switching to Chinese changes the banner sprite as well as the texts.
        Assert.Equal("title_zh", GameObject.Find("SetPanel/banner").GetComponent<Image>().sprite.name);
        // Only the selected language shows its on mark; the others show their off mark.
        Assert.True(Shown("buttonZh/on") && !Shown("buttonZh/off") && Shown("buttonDe/off"));

        Run("tap musicBtn/button");
        // A second music tap saves 1 again.
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Run("tap rateUs");
        // The rate button must log no error whose stack trace contains "Settig".
        Assert.Empty(Engine.Errors.FindAll(e => e.StackTrace.Contains("Settig")));
    }

    /// <summary>Each language button selects its own language (the listeners were shifted one place).</summary>
    [Theory]
    [InlineData("buttonEn", 0, "Settings")]
    [InlineData("buttonZh", 1, "设置")]
    [InlineData("buttonFan", 2, "設定")]
    [InlineData("buttonFa", 3, "Paramètres")]
    [InlineData("buttonDe", 4, "Einstellungen")]
    [InlineData("buttonXiBanYa", 5, "Ajustes")]
    [InlineData("buttonPutaoYa", 6, "Configurações")]
    [InlineData("buttonTuerQi", 7, "Ayarlar")]
    [InlineData("buttonRussian", 8, "Настройки")]
    public void EachLanguageButtonSelectsItsLanguage(string button, int id, string title)
    {
        // Starts from a different language from the one tapped, so the tap has to change it: 1
        // when English is tapped, otherwise 0.
        BootMenu(("LanguageID", id == 0 ? 1 : 0));
        Run("tap Setting");
        Run("tap languageDisplay");
        Run("tap " + button);
        Assert.Equal(id, LanguageIDRecord.LanguageID);
        Assert.Equal(title, Text("SetPanel/title"));
    }

    /// <summary>Each switch shows its own saved state, and the music button turns only the music.</summary>
    [Theory]
    [InlineData(1, -1)]
    [InlineData(-1, 1)]
    public void SwitchesShowTheirOwnSavedState(int music, int sound)
    {
        BootMenu(("Music", music), ("Sound", sound));
        Run("tap Setting");
        float X(string name) => GameObject.Find(name).transform.localPosition.x;
        // Each knob sits at the x of its own on or off anchor for its own saved value, so music
        // and sound are checked separately.
        Assert.Equal(X(music == 1 ? "musicBtnOn" : "musicBtnOff"), X("musicBtn"));
        Assert.Equal(X(sound == 1 ? "soundBtnOn" : "soundBtnOff"), X("soundBtn"));
        Run("tap musicBtn/button");
        // Only music changes sign; the sound value stays as saved.
        Assert.Equal((-music, sound), (PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("Sound")));
    }

    [Fact]
    public void BackKeyClosesPanelsThenAsksToQuit()
    {
        BootMenu();
        Run("tap Setting");
        Run("tap languageDisplay");
        Run("key Escape");
        // Escape closes the innermost panel first: the language list, then the settings panel,
        // which takes up to a second to close.
        Assert.False(Shown("languageDisplayPanel"));
        Assert.True(Shown("SetPanel"));
        Run("key Escape");
        Engine.Wait(1);
        Assert.False(Shown("SetPanel"));

        // With nothing left open, Escape opens the quit dialog, which needs one frame to build.
        Run("key Escape");
        Engine.Frame();
        Assert.Equal("Quit the game?", Text("Canvas/ConfirmExitWindow(Clone)/uiObjs/text"));
        Run("tap excitNo");
        Assert.False(Shown("ConfirmExitWindow(Clone)"));
        Run("key Escape");
        // Escape opens the dialog when it is closed and closes it when it is open.
        Assert.True(Shown("ConfirmExitWindow(Clone)"));
        Run("key Escape");
        Assert.False(Shown("ConfirmExitWindow(Clone)"));
        Run("key Escape");
        Run("tap excitYes");
        // Yes asks the engine to quit.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void BackKeyDoesNothingWhileClearing()
    {
        BootMenu();
        // In the Clearing state the back key is ignored; once the state is Gaming again it opens
        // the dialog.
        SolbeLor.Singleton<GameStateViewer>.Instance.gameState = GameState.Clearing;
        Run("key Escape");
        Assert.False(Shown("ConfirmExitWindow(Clone)"));
        SolbeLor.Singleton<GameStateViewer>.Instance.gameState = GameState.Gaming;
        Run("key Escape");
        Assert.True(Shown("ConfirmExitWindow(Clone)"));
    }

    /// <summary>Texts take the language's content, font and size; the art and outlines follow the language.</summary>
    [Theory]
    [InlineData(0, "Quit the game?", "SuperCell", "en", 1)]
    [InlineData(1, "确定退出游戏吗？", "FangZhengCuYuan", "zh", 2)]
    [InlineData(8, "Выйти из игры?", "Arial.ttf", "en", 2)]
    public void QuitDialogInThePlayersLanguage(int language, string text, string font, string art, int outlines)
    {
        // Each language sets the quit text, its font, a size of 40 and its number of outlines;
        // Russian uses Arial with the English art.
        BootMenu(("LanguageID", language));
        Run("key Escape");
        Engine.Frame();
        var label = GameObject.Find("ConfirmExitWindow(Clone)/uiObjs/text").GetComponent<Text>();
        Assert.Equal((text, font, 40), (label.text, label.font.name, label.fontSize));
        Assert.Equal(outlines, label.GetComponents<Outline>().Length);
        Assert.True(Shown("uiObjs/art/" + art));
        // Exactly one of the two art sets is shown.
        Assert.NotEqual(Shown("art/en"), Shown("art/zh"));
    }
}
