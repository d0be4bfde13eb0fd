/*
 * Checks battle features beyond winning and losing in the headless engine: combos and their
 * reward, overload, energy, the spell, buying charges with diamonds, the ad volley, potions, the
 * intro and a treasure chest. StartBattle sets both level indexes to the level, 11 by default, so
 * the overload and spell unlocks are passed; it then applies the upgrades and loads scene 3
 * without paying stamina. Volley aims from the hero's press point and runs frames until shooting
 * stops, and Tap presses a world position through the main camera. NoErrorFrom matches names
 * against each error's whole text.
 */
using System;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleExtrasTests : GameTest
{
    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();
    static CombatItemManager Items => GameContext.Instance.GetComponent<CombatItemManager>();
    static TestGameManager Game => TestGameManager.instance;
    static BulletSkill Skill => BulletsManager.instance.curSkill;

    /// <summary>Boots to the main menu, then enters the level's battle (past both unlock levels by default) and waits for the intro.</summary>
    void StartBattle(int level = 11, Action<UserProfiles> profile = null, float wait = 4.5f)
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(2);
        Profile.curGameLevelIndex = level;
        Profile.curLevelIndex = level;
        Profile.mobTipsRecord1 = -1;
        // The callback runs after the defaults, so a test can override any of them.
        profile?.Invoke(Profile);
        GameContext.Instance.ApplyAllSpecialUpgrade();
        Engine.LoadNow(3);
        // The default 4.5 s outlasts the intro, which has ended by then in the intro test; shorter
        // waits catch it midway.
        Run("wait " + wait);
    }

    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    static bool Active(string name) => GameObject.Find(name) != null;

    static void Volley(int x, int y)
    {
        Run("press 540 1200");
        Run("drag " + x + " " + y);
        Run("release");
        // At most 900 frames, 15 s at the 60 per second that the ad-volley check assumes; the
        // assertion fails if balls are still flying.
        for (int i = 0; i < 900 && BulletsManager.instance.IsShooting; i++) Engine.Frame();
        Assert.False(BulletsManager.instance.IsShooting);
    }

    static void Tap(Vector3 world)
    {
        // WorldToScreenPoint gives pixels, and their fractions are cut off for the press command.
        var p = Camera.main.WorldToScreenPoint(world);
        Run("press " + (int)p.x + " " + (int)p.y);
        Run("release");
    }

    /// <summary>
    /// e.ToString() holds the type, message and stack trace, so a name anywhere in them counts.
    /// </summary>
    static void NoErrorFrom(params string[] names) =>
        Assert.DoesNotContain(Engine.Errors, e => names.Any(n => e.ToString().Contains(n)));

    [Fact]
    public void AVolleyOfManyHitsShowsTheComboWordsAndAReward()
    {
        StartBattle(profile: p => { Items.MagicPotionAmount = 1; Items.EquipMagicPotion(); }, wait: 6);
        int hp = HeroController.instance.hp, damage = Skill.normalBullets[0].damage, balls = Skill.normalBullets.Count;
        // Mobs that outlast the volley keep the balls bouncing among them.
        foreach (var mob in GridManager.instance.enemyList) mob.currenthp = 1000;
        Run("press 540 1200");
        Run("drag 540 700");
        Run("release");
        int combo = 0;
        // The peak combo is tracked frame by frame while the balls fly.
        for (int i = 0; i < 900 && BulletsManager.instance.IsShooting; i++)
        {
            Engine.Frame();
            combo = Math.Max(combo, Game.CurrentCombo);
        }
        Assert.InRange(combo, 20, 1000);
        // The combo level is 1 + (combo − 10) / 5 in integer division: 24 gives 1 + 14 / 5 = 3.
        Assert.Equal("LEVEL " + (1 + (combo - 10) / 5), Game.comboCtrl.comboLevelText.text);
        Assert.Equal(combo.ToString(), Game.comboCtrl.hitNum.text);
        Run("frames 12");
        var words = Game.comboWidiget;
        // After 12 frames, exactly one of the four words is enabled and fully opaque.
        Assert.Single(new[] { words.good, words.wondful, words.excellent, words.perfect }, w => w.enabled && w.color.a == 1);
        Assert.Equal(1, GameContext.Instance.GetAchieveProfiles().comboTimes);
        Assert.True(Active("ComboReward"));

        Run("wait 2.5");
        Assert.False(Active("ComboReward"));
        // The reward is one of more hp, a crit rate, more damage per ball or a pending extra-ball
        // upgrade.
        Assert.True(HeroController.instance.hp > hp || BattleUpgrade.Instance.currentCrtRate > 0
            || Skill.normalBullets[0].damage > damage || BulletsManager.instance.OnUpgradeBulletAmount != null);
        Volley(700, 700);
        // The next volley fires at least as many balls as before.
        Assert.True(Skill.normalBullets.Count >= balls);
        NoErrorFrom("Combo", "BattleUpgrade", "HeroController");
    }

    [Theory]
    [InlineData(9, null, 0)]
    [InlineData(24, "good", 3)]
    [InlineData(45, "wondful", 5)]
    [InlineData(85, "perfect", 5)]
    public void TheComboGivesItsWordAndUpgradeLevelCappedByTheTables(int combo, string word, int level)
    {
        StartBattle();
        // The combo is set directly and the next round started, so the round change judges it;
        // clearing Sent leaves only this round's events.
        Game.CurrentCombo = combo;
        GameAnalytics.Sent.Clear();
        Game.startNextRound();
        Run("frames 12");
        var words = Game.comboWidiget;
        var shown = new[] { words.good, words.wondful, words.excellent, words.perfect }.Where(w => w.enabled).Select(w => w.name);
        // 9 shows no word and gives level 0, and 24 gives good at level 3; 45 and 85 would reach 8
        // and 16 by the formula above, but the tables cap both at 5.
        Assert.Equal(word == null ? new string[0] : new[] { word }, shown);
        Assert.Contains("design event: ReachDoublehitlevel = " + level, GameAnalytics.Sent);
        // Only a level above 0 shows the reward and counts towards comboTimes.
        Assert.Equal(level > 0, Active("ComboReward"));
        Assert.Equal(level > 0 ? 1 : 0, GameContext.Instance.GetAchieveProfiles().comboTimes);
    }

    [Fact]
    public void OverloadFiresSuperBallsOnceAndPressingAgainGoesBack()
    {
        StartBattle(profile: p => p.guoZaiAmount = 2);
        // The first two taps switch to SuperMode and back without spending a use.
        Run("tap GZButton");
        Assert.IsType<SuperMode>(Game.CurMode);
        Run("tap GZButton");
        Assert.IsType<NormalMode>(Game.CurMode);
        Run("tap GZButton");

        Run("press 540 1200");
        Run("drag 700 700");
        Run("release");
        // The volley fires only super balls and spends one use, 2 to 1, which the counter shows.
        Assert.Contains(Skill.superBullets, b => b.IsLaunch);
        Assert.DoesNotContain(Skill.normalBullets, b => b.IsLaunch);
        Assert.Equal(1, Profile.guoZaiAmount);
        Assert.Equal("1", HeroController.instance.gzUseLeftText.text);
        // A tap while the balls fly sets SuperMode, yet the mode is NormalMode again once shooting
        // ends.
        Run("tap GZButton");
        Assert.IsType<SuperMode>(Game.CurMode);
        for (int i = 0; i < 900 && BulletsManager.instance.IsShooting; i++) Engine.Frame();
        Assert.IsType<NormalMode>(Game.CurMode);
        NoErrorFrom("GuoZai", "TestGameManager", "SoundManager");
    }

    [Theory]
    [InlineData(3, 2, false)]
    [InlineData(11, 0, false)]
    [InlineData(11, 1, true)]
    public void OverloadNeedsTheUnlockAndAUse(int level, int uses, bool switches)
    {
        StartBattle(level, p => p.guoZaiAmount = uses);
        Run("tap GZButton");
        // Level 3 is below the overload unlock, and at level 11 zero uses block it; the use
        // counter shows only above level 3.
        Assert.Equal(switches, Game.CurMode is SuperMode);
        Assert.Equal(level > 3, NewGuoZaiBtn.Instance.useLeft.activeSelf);
    }

    [Fact]
    public void KillEnergyTurnsIntoOverloadUsesUpToThreeAndFillsTheSpellGrid()
    {
        StartBattle(profile: p => { p.guoZaiAmount = 1; p.gzEnergyleft = 40; });
        var btn = NewGuoZaiBtn.Instance;
        Assert.Equal("40 / 50", btn.energyText.text);
        // 40 + 15 = 55 passes the cap of 50, so one use is added (1 to 2) and 5 energy is left.
        HeroController.instance.GatherEnergy(15);
        Assert.Equal(2, Profile.guoZaiAmount);
        Assert.Equal(5, HeroController.instance.energy);
        Assert.Equal("2", HeroController.instance.gzUseLeftText.text);
        // 100 more energy would pay for two more uses, but uses stop at 3 and the text then reads
        // MAX.
        for (int i = 0; i < 20; i++) HeroController.instance.GatherEnergy(5);
        Assert.Equal(3, Profile.guoZaiAmount);
        Assert.Equal("MAX", btn.energyText.text);

        var grids = UnityEngine.Object.FindObjectOfType<GridAnimationCtr>();
        int filled = grids.GetComponentsInChildren<GridAnimation>().Count(g => g.IsFull);
        Assert.True(filled > 0 && grids.CanReleaseAEnergy);
        // With a full grid cell, a tap on the spell button empties one cell.
        Run("tap SpellButton");
        Assert.Equal(filled - 1, grids.GetComponentsInChildren<GridAnimation>().Count(g => g.IsFull));
    }

    [Fact]
    public void TheSpellStrikesWhereTappedAndUsesACharge()
    {
        StartBattle(profile: p => p.skillAmount = 1);
        // The mob with the most hp is the target, so the 30-point strike shows in its hp; the max
        // with 0 covers a mob with 30 hp or less.
        var mob = GridManager.instance.enemyList.OrderByDescending(m => m.currenthp).First();
        int hp = mob.currenthp;
        Run("tap SpellButton");
        Assert.IsType<SkillMode>(Game.CurMode);
        Tap(mob.transform.position);
        Assert.Equal(Math.Max(0, hp - 30), mob.currenthp);
        Assert.IsType<NormalMode>(Game.CurMode);
        // The strike uses the only charge, so the next tap on the button no longer switches the
        // mode.
        Assert.Equal(0, Profile.skillAmount);
        Assert.Equal("0", HeroController.instance.spellUseLeftText.text);
        Run("tap SpellButton");
        Assert.IsType<NormalMode>(Game.CurMode);
        NoErrorFrom("Skill", "TestGameManager");
    }

    [Theory]
    [InlineData(10, 3, false)]
    [InlineData(11, 3, true)]
    public void TheSpellIsLockedUntilItsLevelIsPassed(int level, int uses, bool switches)
    {
        StartBattle(level, p => p.skillAmount = uses);
        Run("tap SpellButton");
        // At level 10 the spell stays locked and at level 11 it switches.
        Assert.Equal(switches, Game.CurMode is SkillMode);
    }

    [Theory]
    [InlineData("BuySkillTips")]
    [InlineData("BuySpellTips")]
    public void AChargeIsBoughtWithDiamondsMidBattle(string tips)
    {
        StartBattle(profile: p => { p.guoZaiAmount = 0; p.skillAmount = 0; p.diamond = 15; });
        Run("tap " + tips + "/addBtn");
        Assert.True(Active(tips + "/window"));
        // A charge costs 10 diamonds: 15 leaves 5, the window closes, the add button goes, and the
        // bought charge switches the mode.
        Assert.Equal("10", Find<Text>(tips + "/window/buyBtn/price").text);
        Run("tap " + tips + "/window/buyBtn");
        Assert.Equal(5, Profile.diamond);
        Assert.Equal(1, tips == "BuySkillTips" ? Profile.guoZaiAmount : Profile.skillAmount);
        Assert.False(Active(tips + "/window"));
        Assert.False(Active(tips + "/addBtn"));
        Run(tips == "BuySkillTips" ? "tap GZButton" : "tap SpellButton");
        Assert.False(Game.CurMode is NormalMode);
        NoErrorFrom("Buy", "CombatPurchase");
    }

    [Fact]
    public void WithoutDiamondsTheGreyButtonTipsAndShakesAndATapOutsideCloses()
    {
        StartBattle(profile: p => { p.guoZaiAmount = 0; p.diamond = 5; });
        Run("tap BuySkillTips/addBtn");
        // With 5 diamonds the buy button is replaced by a grey one, which shows one tip and spends
        // nothing.
        Assert.False(Active("BuySkillTips/window/buyBtn"));
        Run("tap grayButton");
        Assert.Equal(new[] { "Not enough diamonds." }, UnityEngine.Object.FindObjectsOfType<TipInGame>().Select(t => t.text.text));
        Assert.Equal(5, Profile.diamond);
        Assert.True(Active("BuySkillTips/window"));
        // A tap outside the window, on HeroHp, closes it without a purchase.
        Run("tap HeroHp");
        Assert.False(Active("BuySkillTips/window"));
        Assert.Equal(0, Profile.guoZaiAmount);
    }

    [Fact]
    public void TheAdVolleyFiresSixBallsThatHurtTheMobs()
    {
        StartBattle();
        int hp = GridManager.instance.enemyList.Sum(m => m.currenthp);
        Run("tap AdSkillBtn/button");
        Assert.True(Active("AdSkillPanel/panel"));
        Run("tap confirmBtn");
        Assert.False(Active("AdSkillPanel/panel"));
        Run("wait 3");
        // After the panel's confirm and 3 s, one cast is counted, the mobs' total hp is lower and
        // FinishSkillAd has been sent.
        Assert.Equal(1, GameUITool.FindObjectInScene<AdSkillBtnCtrl>().CastCount);
        Assert.True(GridManager.instance.enemyList.Sum(m => m.currenthp) < hp);
        Assert.Contains("design event: FinishSkillAd", GameAnalytics.Sent);
        Volley(540, 700);
        NoErrorFrom("AdSkill");
    }

    [Fact]
    public void ASecondVolleyDuringTheWindUpIsIgnored()
    {
        StartBattle();
        Run("key S");
        Run("frames 3");
        // The second key press comes 3 frames after the first, during the wind-up.
        Run("key S");
        // Each ball is pushed once: a force of 500 for one frame.
        float fastest = 0;
        for (int i = 0; i < 90; i++)
        {
            Engine.Frame();
            // The top upward speed over 90 frames among all ad balls, inactive ones included.
            fastest = Math.Max(fastest, Resources.FindObjectsOfTypeAll<AdSkillBullet>().Max(b => b.GetComponent<Rigidbody2D>().velocity.y));
        }
        // Compared to 2 decimals (about 8.33); a second push would make some ball faster.
        Assert.Equal(500 / 60f, fastest, 2);
    }

    [Theory]
    [InlineData("Damage")]
    [InlineData("Lucky")]
    [InlineData("Magic")]
    public void EquippedPotionsAreDrunkAtTheStartFromStock(string potion)
    {
        StartBattle(profile: p =>
        {
            PlayerPrefs.SetInt(potion + "PotionAmount", 2);
            // The potion is equipped by calling its Equip…Potion method through reflection.
            typeof(CombatItemManager).GetMethod("Equip" + potion + "Potion").Invoke(Items, null);
        }, wait: 6);
        // Starting the battle takes one of the 2 in stock.
        Assert.Equal(1, PlayerPrefs.GetInt(potion + "PotionAmount"));
        // Damage raises normal balls from 4 to 6 and super balls from 8 to 12, Lucky gives a crit
        // rate of 20, and Magic doubles the balls from 6 to 12.
        Assert.Equal(potion == "Damage" ? 4 + 2 : 4, Skill.normalBullets[0].damage);
        Assert.Equal(potion == "Damage" ? 12 : 8, Skill.superBullets[0].damage);
        Assert.Equal(potion == "Lucky" ? 20 : 0, BattleUpgrade.Instance.currentCrtRate);
        Assert.Equal(potion == "Magic" ? 12 : 6, Skill.normalBullets.Count);
        Assert.False(Active("FullScreenBlockUI"));
        Volley(540, 700);
    }

    [Theory]
    [InlineData("confirmAdBtn", true)]
    [InlineData("cancelAdBtn", false)]
    public void WithNothingEquippedPastLevel12ThePotionAdOffersAFreePotion(string button, bool potion)
    {
        // Level 13 is past 12 and nothing is equipped, so the potion ad is offered and the screen
        // stays blocked until it is answered.
        StartBattle(13, wait: 4.5f);
        Assert.True(Active("AdPotionPanel"));
        Assert.True(Active("FullScreenBlockUI"));
        Run("tap " + button);
        Run("wait 3");
        Assert.False(Active("FullScreenBlockUI"));
        // A potion counts as drunk when any one of the three potion effects is present.
        bool drunk = Skill.normalBullets[0].damage > 4 || BattleUpgrade.Instance.currentCrtRate > 0 || Skill.normalBullets.Count > 6;
        Assert.Equal(potion, drunk);
        // The free potion never enters stock: all three amounts stay at 0.
        Assert.Equal(0, Items.DamagePotionAmount + Items.LuckyPotionAmount + Items.MagicPotionAmount);
        Volley(540, 700);
    }

    [Fact]
    public void TheIntroShowsTheBannersWithTheMusicMutedThenStartsTheGame()
    {
        StartBattle(wait: 1.2f);
        var music = Camera.main.GetComponent<AudioSource>();
        // At 1.2 s the title banner is up, the music is muted and GZButton is hidden.
        Assert.True(Active("Banner/Title"));
        Assert.Equal(0, music.volume);
        Assert.False(Active("GZButton"));
        Run("wait 1.8");
        // By 3.0 s the start banner shows and the music is back to full; by 4.5 s the banner is
        // gone, both skill buttons show and the state is Gaming.
        Assert.True(Active("Banner/Start"));
        Assert.Equal(1, music.volume);
        Run("wait 1.5");
        Assert.False(Active("Banner"));
        Assert.True(Active("GZButton") && Active("SpellButton"));
        Assert.False(Active("FullScreenBlockUI"));
        Assert.Equal(GameState.Gaming, SolbeLor.Singleton<GameStateViewer>.Instance.gameState);
        Volley(540, 700);
        NoErrorFrom("BeforeFighting", "GameTimeAllUICtr", "BattlePausePanel");
    }

    [Theory]
    [InlineData(4, 5, true)]
    [InlineData(4, 100, false)]
    [InlineData(6, 5, false)]
    public void TheSkillButtonsStayDuringTheIntroOnlyOnTheLevelThatTeachesThem(int level, int tutorial, bool shown)
    {
        StartBattle(level, p => PlayerPrefs.SetInt("Tutorial", tutorial), wait: 1.2f);
        // On level 4, tutorial 5 keeps both buttons through the intro, while tutorial 100 or level
        // 6 hides them.
        Assert.Equal(shown, Active("GZButton"));
        Assert.Equal(shown, Active("SpellButton"));
    }

    [Fact]
    public void AKilledChestFliesItsCoinsAndDiamondsInThenTheNextRoundStarts()
    {
        StartBattle(5, p => { p.gold = 50; p.diamond = 1; });
        Run("press 540 1200");
        Run("drag 540 700");
        Run("release");
        Run("tap CancelButton");
        Run("wait 0.5");
        var chest = GridManager.instance.enemyList.OfType<TreasureChestUnit>().Single();
        int round = GridManager.instance.currentRound;

        Run("press 540 1200");
        Run("drag 540 700");
        Run("release");
        // Killing the chest mid-volley shows the big box, and no normal ball is launched after it.
        chest.takeDamage(1000, chest.transform.position, false);
        Assert.True(Active("treasureChest/bigBox"));
        Assert.DoesNotContain(Skill.normalBullets, b => b.IsLaunch);
        Run("wait 2");
        // Within 2 s its 100 coins and 10 diamonds arrive: 50 to 150 and 1 to 11.
        Assert.Equal(150, Profile.gold);
        Assert.Equal(11, Profile.diamond);
        Run("wait 2.5");
        Assert.Equal("150", Find<Text>("sideAsset/coin").text);
        // By 4.5 s the round has advanced once, shooting has stopped and the chest is marked
        // redeemed for level 5.
        Assert.Equal(round + 1, GridManager.instance.currentRound);
        Assert.False(BulletsManager.instance.IsShooting);
        Assert.True(GameContext.Instance.chestMgr.IsChestRedeemed(5));
        Run("key I");
        Run("wait 2");
        Assert.Equal((150, 11), (Profile.gold, Profile.diamond));
        Volley(540, 700);
        Run("wait 0.5");
        // The next volley moves on one more round.
        Assert.Equal(round + 2, GridManager.instance.currentRound);
    }
}
