/*
 * Boots the game with LanguageID set and checks that tips, formatted texts and the font follow the
 * chosen language. It also checks that each language's tables are complete. The enemy package
 * types are indexed by language ID, so their order has to follow that ID.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests : GameTest
{
    [Theory]
    [InlineData(0, (int)eNotice.PiggyNoFull, "The piggy bank is not full yet.")]
    [InlineData(4, 1, "Nicht genug Gold.")]
    [InlineData(1, (int)GamePopOutTips.Type.NoAdOption, "现在不能领取双倍奖励。")]
    public void TipShowsUnderTheCanvasInThePlayersLanguageThenGoes(int language, int tip, string shown)
    {
        Boot(("LanguageID", language));
        WaitForScene(1, 1);
        GamePopOutTips.Instance.CreatTip(tip);
        Engine.Frame();
        Assert.Equal(shown, GameObject.Find("Canvas/tip(Clone)/text").GetComponent<Text>().text);
        // Two seconds of frames must be enough for the tip to remove itself.
        Engine.Wait(2);
        Assert.Null(GameObject.Find("tip(Clone)"));
    }

    /// <summary>A text with a formatter shows its value in the language's sentence and follows it.</summary>
    [Theory]
    [InlineData(0, "Buys left today: 3", "Buys left today: 2", "SuperCell")]
    [InlineData(4, "Heute noch 3 Käufe", "Heute noch 2 Käufe", "impact")]
    public void BuysLeftTextFollowsTheLanguageAndBuying(int language, string before, string after, string font)
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100), ("LanguageID", language));
        WaitForScene(1, 1);
        GameContext.Instance.GetUserProfiles().diamond = 25;
        GameContext.Instance.GetUserProfiles().stamina = 5;
        WaitForScene(2);
        Run("tap hp/button");
        var text = GameObject.Find("BuyHpPanel/buyTimes").GetComponent<Text>();
        // The font is chosen per language along with the sentence.
        Assert.Equal((before, font), (text.text, text.font.name));
        Run("tap BuyBtn");
        Run("tap getStamina/button");
        Engine.Wait(1);
        Assert.Equal(after, text.text);
    }

    /// <summary>
    /// Indexed by LanguageID, so position 0 belongs to language 0 and so on through 8.
    /// </summary>
    static readonly System.Type[] enemyPackages =
    {
        typeof(NewEnemeyEnLanPackage), typeof(NewEnemyZhLanPackage), typeof(NewEnemyZhFanLanPackage), typeof(NewEnemyFaLanPackage), typeof(NewEnemyDeLanPackage),
        typeof(NewEnemyXiBanYaLanPackage), typeof(NewEnemyPuTaoYaLanPackage), typeof(NewEnemyTuerQiLanPackage), typeof(NewEnemyRussianLanPackage),
    };

    /// <summary>Every language has every tip the callers ask for, every text key and every enemy kind (0-15, in order).</summary>
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    public void EveryLanguageHasEveryTipAndText(int language)
    {
        Boot(("LanguageID", language));
        WaitForScene(1, 1);
        var tips = GamePopOutTips.Instance;
        // Every tip id from 0 through NoAdOption must give non-empty text.
        for (int i = 0; i <= (int)GamePopOutTips.Type.NoAdOption; i++)
            Assert.NotEqual("", tips.CreatTip(i).GetComponent<TipInGame>().text.text);
        var manager = StaticTextLanguagePackageManager.Instance;
        // The English table's keys serve as the full key list that every language must cover.
        foreach (var row in manager.enLanguage.dataArray)
            Assert.NotEqual("", manager.GetLanguageItemData(row.Item).Content);
        // Loads the language's enemy asset by its type name and reads its dataArray through
        // reflection. Each of the first 16 entries must carry an Index equal to its position.
        var enemies = (System.Array)enemyPackages[language].GetField("dataArray").GetValue(Resources.Load(enemyPackages[language].Name, enemyPackages[language]));
        for (int i = 0; i < 16; i++)
            Assert.Equal(i, (int)enemies.GetValue(i).GetType().GetProperty("Index").GetValue(enemies.GetValue(i)));
    }
}
