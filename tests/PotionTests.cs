/*
 * Checks the three potion slots on the level-start panel: buying with diamonds, equipping and
 * unequipping, the lock reveal at the unlock level, and the use of an equipped damage potion in
 * the next battle. Each test boots past the plot and the tutorials with extra prefs, edits the
 * profile once the main menu is up, then opens chapter 1's map and taps its second level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PotionTests : GameTest
{
    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();
    /// <summary>
    /// The potion counts and equip flags are kept on a component of the GameContext object.
    /// </summary>
    static CombatItemManager Items => GameContext.Instance.GetComponent<CombatItemManager>();

    static bool Active(string name) => GameObject.Find(name) != null;

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>Boots to the main menu with the potions' prefs, then opens the level-start panel of level 2 (open from progress 1 on).</summary>
    void OpenLevel(int progress, int diamonds, params (string key, int value)[] prefs)
    {
        // The caller's prefs come first in the list handed to Boot.
        Boot(prefs.Concat(new[] { ("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100) }).ToArray());
        WaitForScene(2);
        Engine.Frame();
        Profile.curLevelIndex = progress;
        // Levels below the progress get '7', the progress level gets '0' and the rest get '9';
        // with progress 5 that is 5 + 1 + 295 characters.
        Profile.encodedLevelResult = new string('7', progress) + "0" + new string('9', 300 - progress);
        Profile.diamond = diamonds;
        Profile.mobTipsRecord1 = -1;
        Run("tap ChapterEnterMapBtn");
        Run("tap Level2");
    }

    /// <summary>
    /// Marks all three potions as unlocked before the panel first opens.
    /// </summary>
    static readonly (string, int)[] Unlocked = { ("IsLuckyPotionUnlocked", 1), ("IsDamagePotionUnlocked", 1), ("IsMagicPotionUnlocked", 1) };

    [Fact]
    public void DamagePotionsBoughtAndEquippedAreDrunkAtTheNextBattle()
    {
        OpenLevel(5, 100, Unlocked);
        Assert.False(Active("DamagePotion/bubble"));
        Run("tap DamagePotion/add");
        Assert.True(Active("buyProp/content/DamagePotionName"));
        Assert.False(Active("buyProp/content/LuckyPotionName"));
        Assert.Equal("30", Text("buyProp/content/price"));
        Run("tap buyPotionBtn");
        Run("wait 0.5");
        // The price of 30 takes 100 diamonds down to 70 and gives three potions.
        Assert.Equal(70, Profile.diamond);
        Assert.Equal(3, Items.DamagePotionAmount);
        Assert.False(Active("buyProp"));
        Assert.Equal("3", Text("DamagePotion/bubble/repoNum"));
        Assert.Equal("+2", Text("DamagePotion/bonus"));

        Run("tap DamagePotion");
        Assert.True(Items.isDamagePotionEquiped);
        Assert.True(Active("DamagePotion/desc"));
        Run("tap selectSkillPanel/fightBtn");
        WaitForScene(4, 3);
        WaitForScene(3);
        Run("wait 5");
        // The battle uses one potion (3 becomes 2), adds its +2 to the first normal bullet's base
        // damage of 4, and clears the equip flag.
        Assert.Equal(2, Items.DamagePotionAmount);
        Assert.Equal(4 + 2, BulletsManager.instance.curSkill.normalBullets[0].damage);
        Assert.False(Items.isDamagePotionEquiped);
        // Fails on any logged error whose text names one of the potion-related types.
        Assert.DoesNotContain(Engine.Errors, e => new[] { "Pharmacy", "SelectSkillPanel", "Potion", "CombatItem" }.Any(n => e.ToString().Contains(n)));
    }

    [Theory]
    [InlineData("LuckyPotion", "Lucky")]
    [InlineData("DamagePotion", "Damage")]
    [InlineData("MagicPotion", "Magic")]
    public void TappingASlotWithStockEquipsThenUnequips(string slot, string potion)
    {
        OpenLevel(5, 0, Unlocked.Concat(new[] { (potion + "PotionAmount", 3) }).ToArray());
        // The field name is built from the potion, for example isLuckyPotionEquiped, and read by
        // reflection so that one theory covers all three.
        var field = typeof(CombatItemManager).GetField("is" + potion + "PotionEquiped");
        Run("tap " + slot);
        Assert.True((bool)field.GetValue(Items));
        Assert.False(Active(slot + "/bubble"));
        Run("tap " + slot);
        Assert.False((bool)field.GetValue(Items));
        Assert.True(Active(slot + "/bubble"));
        // With stock in hand, tapping the slot only toggles equipping and never opens the buy
        // window.
        Assert.False(Active("buyProp"));
    }

    [Fact]
    public void AnEmptySlotOpensTheBuyWindowAndTooFewDiamondsGoToTheStore()
    {
        OpenLevel(5, 10, Unlocked);
        Run("tap MagicPotion");
        Assert.True(Active("buyProp/content/MagicPotionName"));
        Run("tap buyPotionBtn");
        // 10 diamonds is below the price, so nothing is bought and the store opens instead.
        Assert.Equal(0, Items.MagicPotionAmount);
        Assert.Equal(10, Profile.diamond);
        Assert.True(Active("storePanel"));
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void AtTheUnlockLevelTheLocksOpenAndGiveThreeFreePotions(int progress, bool reveal)
    {
        // The panel's first opening, as after a restart at that progress.
        OpenLevel(progress, 0);
        Assert.True(Active("LuckyPotion/lock") && Active("DamagePotion/lock") && Active("MagicPotion/lock"));
        Run("wait 1.5");
        // After 1.5 seconds the locks are gone only at progress 2, where each potion gets 3, the
        // magic unlock flag becomes 1 and the description shows.
        Assert.Equal(reveal, !Active("LuckyPotion/lock"));
        Assert.Equal(Enumerable.Repeat(reveal ? 3 : 0, 3), new[] { Items.LuckyPotionAmount, Items.DamagePotionAmount, Items.MagicPotionAmount });
        Assert.Equal(reveal ? 1 : 0, Items.IsMagicPotionUnlocked);
        Assert.Equal(reveal, Active("propDesc"));
        if (!reveal)
        {
            // Below the unlock level, tapping a lock shows exactly one tip.
            Run("tap LuckyPotion/lock");
            Assert.Equal(new[] { "The lucky potion is locked." }, Object.FindObjectsOfType<TipInGame>().Select(t => t.text.text));
        }
    }
}
