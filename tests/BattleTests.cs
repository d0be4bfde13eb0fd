/*
 * Plays battles through simulated taps, drags and frames. The tests cover starting a level, the
 * flow of rounds, ball damage, enemy kinds, hero skills and buffs, the new-enemy window and how a
 * battle ends. Most tests build a small level with Level and Row, then StartBattle boots to the
 * menu, applies the profile and level data and loads the battle scene. Shoot and Aim drag from one
 * fixed press point, WaitVolley runs frames until the balls are back, and SkipRound ends a round
 * with no hits so the mobs step and act. Cells are 0.9 units wide and a step moves a mob 0.9 down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>Boots to the main menu, then enters the level's battle as the level-start panel does.</summary>
    void StartBattle(int level, Action<UserProfiles> profile = null, LevelData data = null, float wait = 4.5f)
    {
        BootMenu();
        Profile.curGameLevelIndex = level;
        // Every kind seen already, so no new-enemy window pauses the battle.
        Profile.mobTipsRecord1 = -1;
        // The callback runs after the level index and tips record are set, so it can override
        // either. It also runs before ApplyAllSpecialUpgrade and the scene load, so its upgrade
        // levels reach the battle.
        profile?.Invoke(Profile);
        // Overwrites the table's entry for this index, so the battle loads the test's data in
        // place of the level's own.
        if (data != null) GameContext.Instance.levelTable.levels[level] = data;
        GameContext.Instance.ApplyAllSpecialUpgrade();
        Engine.LoadNow(3);
        // Tests act once this wait is over; a short wait lets a test catch things that happen
        // early in the battle.
        Run("wait " + wait);
    }

    void BootMenu(params (string key, int value)[] prefs)
    {
        // The caller's prefs come first in the array, ahead of the plot and tutorial flags that
        // every boot here sets.
        Boot(prefs.Concat(new[] { ("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100) }).ToArray());
        WaitForScene(2);
        Engine.Frame();
    }

    /// <summary>A level of the given rows (codes from one, 0 empty), the first pre-spawned row nearest the hero.</summary>
    static LevelData Level(int[][] pre, params int[][] rounds) => new LevelData
    {
        speed = 1, needKill = 1, stamina = 2, hpRequirement = 10,
        star1reward = new AchievementReward(), star2reward = new AchievementReward(), star3reward = new AchievementReward(),
        preSpawnMobs = pre.Select(r => r.ToList()).ToList(),
        mobDeploy = rounds.Select(r => r.ToList()).ToList(),
    };

    /// <summary>
    /// Only packs its arguments, so Row() is an empty pre-spawned row or an empty round.
    /// </summary>
    static int[] Row(params int[] codes) => codes;

    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();

    /// <summary>
    /// Copied on each read, so it lists the mobs alive at that moment; a reference taken earlier
    /// compares equal to null once Unity destroys its object, which many asserts rely on.
    /// </summary>
    static BaseUnit[] Mobs => GridManager.instance.enemyList.ToArray();

    static HeroController Hero => HeroController.instance;

    static void Aim(int x, int y)
    {
        // Presses at (540, 1200) and drags to (x, y) without releasing, so the aim line can still
        // be inspected.
        Run("press 540 1200");
        Run("drag " + x + " " + y);
    }

    static void Shoot(int x = 560, int y = 1500)
    {
        Aim(x, y);
        Run("release");
    }

    /// <summary>Runs frames until the volley's balls are all back, failing after the given seconds.</summary>
    static void WaitVolley(float seconds = 20)
    {
        // Gives up after seconds × 60 frames (1200 for the default 20), and the assert then fails
        // if balls are still out.
        for (int i = 0; i < seconds * 60 && BulletsManager.instance.IsShooting; i++) Engine.Frame();
        Assert.False(BulletsManager.instance.IsShooting);
        Run("wait 0.5");
    }

    /// <summary>A round without hits: launch, then recall the balls with the cancel button.</summary>
    static void SkipRound()
    {
        Shoot();
        // Tapped right after the release, before the balls reach any mob, so the round passes
        // without hits.
        Run("tap CancelButton");
        Run("wait 1.5");
    }

    // ---- job 1: start a level from the level-start panel ----

    [Theory]
    [InlineData(10, 0, 7)]
    [InlineData(0, 1, 0)]
    public void FightSpendsStaminaAppliesTheHeroAndEntersTheBattle(int stamina, int infinite, int left)
    {
        BootMenu(("LastSelectRoleID", 1));
        // The level's own cost is paid, the one its panel shows.
        GameContext.Instance.levelTable.levels[2].stamina = 3;
        Profile.curLevelIndex = 2;
        Profile.encodedLevelResult = "770" + new string('9', 298);
        // With 10 stamina the level's cost of 3 leaves 7; with infinite power set, the 0 stamina
        // stays 0 and the fight still starts.
        Profile.stamina = stamina;
        Profile.isInfinitePower = infinite;
        Run("tap ChapterEnterMapBtn");
        Run("tap Level3");
        Run("tap selectSkillPanel/fightBtn");
        Assert.Equal(left, Profile.stamina);
        // LastSelectRoleID 1 at boot makes hero 1, whose skill is fire with 6 balls, the current
        // bullet.
        Assert.Equal(1, Profile.curBullet);
        WaitForScene(4, 3);
        WaitForScene(3);
        Assert.Equal(2, Profile.curGameLevelIndex);
        Assert.Equal("fire", BulletsManager.instance.curSkill.skillName);
        Assert.Equal(6, BulletsManager.instance.curSkill.normalBullets.Count);
    }

    [Fact]
    public void FightWithTooLittleStaminaOpensTheBuyPanel()
    {
        BootMenu();
        Profile.stamina = 1;
        Run("tap ChapterEnterMapBtn");
        Run("tap Level1");
        Run("tap selectSkillPanel/fightBtn");
        Run("wait 2");
        // The stamina is left at 1 and the menu scene stays loaded, with the buy panel open
        // instead.
        Assert.Equal(1, Profile.stamina);
        Assert.Equal(2, SceneIndex);
        Assert.NotNull(GameObject.Find("BuyHpPanel"));
    }

    [Fact]
    public void TheHerosUpgradesApplyToTheBattle()
    {
        // For hero 2, bullet level 2, HP level 3 and effect level 4 give 6 damage per ball, a 12
        // effect rate and 13 hp; the hp label shows 13 too.
        StartBattle(0, p => { p.curBullet = 2; p.bulletLevel_leidian = 2; p.HPLevel_leidian = 3; p.EffectLevel_leidian = 4; });
        var skill = BulletsManager.instance.curSkill;
        Assert.Equal("lightning", skill.skillName);
        Assert.All(skill.normalBullets, b => Assert.Equal(6, b.damage));
        Assert.Equal(12, skill.EffectRate);
        Assert.Equal(13, Hero.hp);
        Assert.Equal("13", GameObject.Find("HeroHp").GetComponent<Text>().text);
    }

    // ---- job 2: rounds ----

    [Fact]
    public void AVolleyLaunchesTheBallsAndTheNextRoundSteps()
    {
        StartBattle(0);
        Assert.Equal(1, GridManager.instance.currentRound);
        // Each mob's y is taken now so the survivors can be checked later for a one-cell step of
        // 0.9.
        var first = Mobs.Select(m => (m, m.transform.position.y)).ToArray();
        Assert.Equal(7, first.Length);
        Assert.All(Mobs, m => Assert.Equal(10, m.maxHp));

        Aim(140, 600);
        var line = TestGameManager.instance.aimLine;
        Assert.True(line.gameObject.activeSelf && line.IsDirLegal);
        Assert.InRange(line.transform.eulerAngles.z, 45, 70);
        Run("release");
        Assert.False(line.gameObject.activeSelf);
        var balls = BulletsManager.instance.curSkill.normalBullets;
        Assert.Equal(6, balls.Count);
        // Balls leave one at a time: one is out at release and three after 0.35 seconds.
        Assert.Equal(1, balls.Count(b => b.IsLaunch));
        Assert.True(balls.First().BallRb2d.velocity.x < 0 && balls.First().BallRb2d.velocity.y > 0);
        Run("wait 0.35");
        Assert.Equal(3, balls.Count(b => b.IsLaunch));

        WaitVolley();
        Assert.Equal(2, GridManager.instance.currentRound);
        // Mobs killed by the volley read as null or dead and are skipped.
        foreach (var (mob, y) in first.Where(f => f.m != null && !f.m.IsDead()))
            Assert.Equal(y - 0.9f, mob.transform.position.y, 2);
        // A mob named with the enemy1_ prefix has arrived with the next round.
        Assert.Contains(Mobs, m => m.name.StartsWith("enemy1_"));
    }

    [Theory]
    [InlineData(1080, 300)]
    [InlineData(540, 200)]
    public void AimingBelowTheLineLaunchesNothing(int x, int y)
    {
        StartBattle(0);
        // Both targets give an illegal direction, so the release starts no volley and the round
        // stays at 1.
        Aim(x, y);
        Assert.False(TestGameManager.instance.aimLine.IsDirLegal);
        Run("release");
        Assert.False(BulletsManager.instance.IsShooting);
        Assert.Equal(1, GridManager.instance.currentRound);
    }

    [Fact]
    public void MobHpGrowsWithTheLevel()
    {
        StartBattle(8);
        var goblin = Mobs.First(m => m.EnemyID == 0);
        // Level 8's goblin has 10 more max hp than the 10 the level-0 mobs have, and its bar's
        // maximum matches.
        Assert.Equal(10 + 10, goblin.maxHp);
        Assert.Equal(goblin.maxHp, goblin.hpbar.MaxValue);
    }

    [Fact]
    public void CancelRecallsTheBallsAndStepsTheMobsTowardsTheHero()
    {
        // A full row two steps above the hero's reach: it steps once, then crashes into the wall.
        StartBattle(0, data: Level(new[] { Row(3, 3, 3, 0, 0, 0), Row(), Row(), Row(), Row(), Row() }, Row()));
        // Code 3 gives EnemyID 2, since codes count from one.
        var golems = Mobs.Where(m => m.EnemyID == 2).ToArray();
        Assert.Equal(3, golems.Length);
        SkipRound();
        Assert.DoesNotContain(BulletsManager.instance.curSkill.normalBullets, b => b.IsLaunch);
        Assert.Equal(10, Hero.hp);
        // After one step the golems sit below -6 locally, and the hero is still untouched.
        Assert.True(golems.All(g => g.transform.localPosition.y < -6));
        SkipRound();
        // Each of the three golems costs the hero 2 hp when it crashes: 10 - 6 = 4, and all of
        // them are destroyed.
        Assert.Equal(10 - 3 * 2, Hero.hp);
        Assert.All(golems, g => Assert.True(g == null));
        Assert.Empty(Mobs);
    }

    // ---- job 3: hits ----

    [Fact]
    public void BallsDamageAndKillMobs()
    {
        // Two goblins in the middle columns, shot at from x 540, the same x as the press point.
        StartBattle(4, p => p.curLevelIndex = 5, Level(new[] { Row(0, 0, 1, 1, 0, 0) }, Row()));
        var pair = Mobs;
        Shoot(540, 1500);
        // After 60 frames a hit has raised the combo, hurt a goblin and put a damage number
        // starting with '-' on the text canvas.
        Run("frames 60");
        Assert.True(TestGameManager.instance.CurrentCombo > 0);
        Assert.Contains(pair, m => m == null || m.currenthp < m.maxHp);
        Assert.Contains(GameObject.Find("textCanvas").GetComponentsInChildren<Text>(), t => t.text.StartsWith("-"));
        WaitVolley();
        // Up to four more volleys, stopping early once both goblins are gone.
        for (int i = 0; i < 4 && pair.Any(m => m != null); i++)
        {
            Shoot(540, 1500);
            WaitVolley();
        }
        Run("wait 1.5");
        Assert.All(pair, m => Assert.True(m == null));
        // Both kills count towards the achievement, and with needKill 1 the level's kill goal is
        // met.
        Assert.Equal(2, GameContext.Instance.GetAchieveProfiles().killMonsters);
        Assert.True(TestGameManager.instance.currentLevelResult.IsKillEnough(out _));
    }

    [Theory]
    [InlineData("", 0, 10 - 4)]
    [InlineData("crit", 0, 10 - 6)]
    [InlineData("sheep", 0, 10 - 8)]
    [InlineData("shield", 0, 10)]
    [InlineData("", 1, 1)]
    public void ADamageFollowsTheMobsBuffsAndTheCritRate(string state, int brick, int hpLeft)
    {
        // Code 4 puts a brick in place of the goblin when brick is 1.
        StartBattle(0, data: Level(new[] { Row(brick == 1 ? 4 : 1) }, Row()));
        var mob = Mobs[0];
        if (state == "crit") BattleUpgrade.Instance.currentCrtRate = 100;
        if (state == "sheep") mob.AddBuff(new BuffEntity(BulletsManager.instance.curSkill.buff));
        if (state == "shield") mob.AddBuff(new BuffEntity(ScriptableObject.CreateInstance<BuffShield>().With(b => b.type = BuffTemplate.BuffType.SHD)));
        int combo = TestGameManager.instance.CurrentCombo;
        // A 4-damage hit on 10 hp leaves 6 when plain, 4 with a 100% crit (6 damage), 2 under the
        // sheep buff (8 damage) and all 10 behind the shield; the brick ends at 1.
        mob.takeDamage(4, Vector2.zero, false);
        Assert.Equal(hpLeft, mob.currenthp);
        // The combo rises by one for each case except the shield and the brick, which leave it as
        // it was.
        Assert.Equal(combo + (state == "shield" || brick == 1 ? 0 : 1), TestGameManager.instance.CurrentCombo);
    }

    [Fact]
    public void AKillPastLevelFourSendsEnergyToTheOverloadPanel()
    {
        StartBattle(4, p => p.curLevelIndex = 5, Level(new[] { Row(1) }, Row()));
        var mob = Mobs[0];
        mob.takeDamage(100, Vector2.zero, false);
        Run("wait 1.5");
        Assert.True(mob == null);
        // Exactly one energy particle is under sfxPool after the kill.
        Assert.Single(GameObject.Find("sfxPool").GetComponentsInChildren<EnergyParticle>());
    }

    // ---- job 4: enemy kinds ----

    [Fact]
    public void AnExploderBlastsItsNeighbours()
    {
        // Exploder (code 6) in column 0, with code-2 mobs of 16 hp in columns 1 and 3.
        StartBattle(0, data: Level(new[] { Row(6, 2, 0, 2) }, Row()));
        var exploder = Mobs.Single(m => m is ExplodeUnit);
        var near = Mobs.Single(m => m.transform.localPosition.x == 0.9f);
        var far = Mobs.Single(m => m.transform.localPosition.x > 2);
        exploder.takeDamage(100, Vector2.zero, false);
        Run("wait 1.5");
        Assert.True(exploder == null);
        // Only the adjacent mob loses 10 hp; the one two cells away keeps all 16.
        Assert.Equal(16 - 10, near.currenthp);
        Assert.Equal(16, far.currenthp);
    }

    [Fact]
    public void AWitchShootsAtTheHeroEveryOtherRound()
    {
        // The empty rounds keep the battle going for both skipped rounds.
        StartBattle(0, data: Level(new[] { Row(7) }, Row(), Row(), Row()));
        SkipRound();
        Assert.Equal(10, Hero.hp);
        SkipRound();
        Run("wait 2");
        // No damage after the first round; after the second, the witch's shot lands during the
        // 2-second wait and takes 1 hp.
        Assert.Equal(9, Hero.hp);
    }

    [Fact]
    public void AChargerRushesTheHeroOnceNearEnough()
    {
        // The charger is the only mob, in the first of six pre-spawned rows.
        StartBattle(0, data: Level(new[] { Row(5), Row(), Row(), Row(), Row(), Row() }, Row()));
        var charger = Mobs.Single();
        SkipRound();
        Run("wait 1");
        Assert.True(charger == null);
        // One round brings it near enough to rush, which destroys it and costs the hero 2 hp.
        Assert.Equal(10 - 2, Hero.hp);
    }

    [Fact]
    public void ABossTakesTwoByTwoCellsAndStubsFillTheEmptyOnes()
    {
        // No pre-spawned rows: the first round row holds the boss (code 15) and two goblins, and
        // the next row holds three goblins.
        StartBattle(0, data: Level(new int[0][], Row(15, 0, 1, 0, 0, 1), Row(1, 1, 1, 0, 0, 0)));
        var boss = Mobs.Single(m => m is BaseBossUnit);
        // The boss sits at (0.45, 0.45), halfway across the two-by-two cells it fills.
        Assert.Equal(0.45f, boss.transform.localPosition.x, 3);
        Assert.Equal(0.45f, boss.transform.localPosition.y, 3);
        // The boss's other cell is skipped, the two empty ones hold stubs.
        Assert.Equal(2, GridManager.instance.stubMobList.Count);
        SkipRound();
        // The next row loses its first two cells to the boss: one goblin and three stubs.
        Assert.Equal(4, Mobs.Length);
        Assert.Equal("enemy1_2", Mobs.Single(m => m.name.StartsWith("enemy1_")).name);
        Assert.Equal(5, GridManager.instance.stubMobList.Count);
        Assert.Equal(2, GridManager.instance.stubMobList.Count(s => Mathf.Approximately(s.transform.localPosition.y, -0.9f)));
    }

    [Fact]
    public void AChestMobIsRedeemedOncePerLevel()
    {
        // Level 5 with the chest (code 16) beside a goblin.
        StartBattle(5, data: Level(new int[0][], Row(16, 1)));
        var chest = Mobs.Single(m => m is TreasureChestUnit);
        chest.takeDamage(100, Vector2.zero, false);
        Assert.True(GameContext.Instance.chestMgr.IsChestRedeemed(5));
        Assert.Equal(1, PlayerPrefs.GetInt("chestRecord5"));
        // Reloading the battle scene builds the level again, and the redeemed chest is left out.
        Engine.LoadNow(3);
        Run("frames 2");
        Assert.DoesNotContain(Mobs, m => m is TreasureChestUnit);
    }

    // ---- job 5: hero ball skills and buffs ----

    [Theory]
    [InlineData(0, 0, 0)]
    [InlineData(1, 0, 8)]
    [InlineData(2, 8, 8)]
    [InlineData(3, 12, 12)]
    public void ABallsBuffSpreadsToTheMobsAround(int hero, int hitDamage, int roundDamage)
    {
        // A golem (code 3) is the target in column 0, with code-2 mobs of 16 hp in columns 1 and
        // 5; the hero index picks the ball skill.
        StartBattle(0, p => p.curBullet = hero, Level(new[] { Row(3, 2, 0, 0, 0, 2) }, Row()));
        var skill = BulletsManager.instance.curSkill;
        // Raised to 100 so the effect is expected on the single hit the test makes.
        skill.EffectRate = 100;
        var target = Mobs[0];
        var near = Mobs.Single(m => m.transform.localPosition.x == 0.9f);
        var far = Mobs.Single(m => m.transform.localPosition.x > 4);
        // The hit point lies half a cell left of the near mob, on the edge it shares with the
        // target, so the spread reaches column 1 but not column 5.
        skill.OnNormalHit(target, near.transform.position + Vector3.left * 0.45f, false);
        Assert.Equal(16 - hitDamage, near.currenthp);
        Assert.Equal(target.maxHp, target.currenthp);
        Assert.Equal(16, far.currenthp);
        if (hero == 0)
        {
            Assert.True(near.GetBuffMgr().IsBuffExist(BuffTemplate.BuffType.TRA));
            Assert.Equal("Sheep(Clone)", near.animationController.name);
        }
        SkipRound();
        // Per hero: 0 spreads the sheep buff without damage, 1 deals 8 only over the round, 2
        // deals 8 on the hit and no more, and 3 deals 12 on the hit and no more.
        Assert.Equal(16 - roundDamage, near.currenthp);
    }

    [Fact]
    public void TheLightningShowsOnEveryStrike()
    {
        StartBattle(0, p => p.curBullet = 2, Level(new[] { Row(3, 2) }, Row(), Row(), Row(), Row(), Row()));
        var skill = BulletsManager.instance.curSkill;
        skill.EffectRate = 100;
        var near = Mobs.Single(m => m.transform.localPosition.x == 0.9f);
        // Raised to 100 hp so two strikes cannot kill it.
        near.currenthp = 100;
        for (int strike = 0; strike < 2; strike++)
        {
            skill.OnNormalHit(Mobs[0], near.transform.position + Vector3.left * 0.45f, false);
            Assert.True(near.transform.Find("Lightning(Clone)").gameObject.activeSelf);
            // The stun lasts a round.
            SkipRound();
            SkipRound();
            // After two rounds the lightning object is hidden again, so the second strike must
            // show it anew.
            Assert.False(near.transform.Find("Lightning(Clone)").gameObject.activeSelf);
        }
    }

    [Fact]
    public void TheSheepTurnsBackWhenItsBuffEnds()
    {
        StartBattle(0, data: Level(new[] { Row(1) }, Row(), Row(), Row(), Row()));
        var mob = Mobs[0];
        var body = mob.animationController;
        mob.AddBuff(new BuffEntity(BulletsManager.instance.curSkill.buff));
        // The sheep buff swaps the mob's animation controller for another.
        Assert.NotSame(body, mob.animationController);
        // Three rounds outlast the buff; then the original controller is back and active.
        for (int i = 0; i < 3; i++) SkipRound();
        Assert.False(mob.GetBuffMgr().IsBuffExist(BuffTemplate.BuffType.TRA));
        Assert.Same(body, mob.animationController);
        Assert.True(body.gameObject.activeSelf);
    }

    [Fact]
    public void MagiciansHealShieldAndChargeTheirNeighbours()
    {
        // Each magician casts on its nearest neighbour every other round.
        StartBattle(0, data: Level(new[] { Row(8, 3, 0, 0, 3, 9), Row(0, 0, 0, 10, 3) }, Row(), Row(), Row()));
        // Column c is at x = 0.9c and row r at y = -0.9(2 - r), with row 0 the first pre-spawned
        // row; for example, At(4, 1) is x 3.6, y -0.9.
        BaseUnit At(int col, int row) => Mobs.Single(m => Mathf.Approximately(m.transform.localPosition.x, col * 0.9f) && Mathf.Approximately(m.transform.localPosition.y, -0.9f * (2 - row)));
        var healed = At(1, 0);
        var shielded = At(4, 0);
        var charged = At(4, 1);
        // Set below max so the heal can be seen.
        healed.currenthp = 5;
        SkipRound();
        SkipRound();
        Assert.Equal(healed.maxHp, healed.currenthp);
        Assert.True(shielded.GetBuffMgr().IsBuffExist(BuffTemplate.BuffType.SHD));
        Assert.False(healed.GetBuffMgr().IsBuffExist(BuffTemplate.BuffType.SHD));
        // The shield takes the whole 4 damage, and the golem stays at max hp.
        shielded.takeDamage(4, Vector2.zero, false);
        Assert.Equal(shielded.maxHp, shielded.currenthp);
        Assert.Equal(10, Hero.hp);
        // In the third round the charged golem rushes the hero, which destroys it and costs 2 hp.
        SkipRound();
        Run("wait 1");
        Assert.True(charged == null);
        Assert.Equal(10 - 2, Hero.hp);
    }

    [Fact]
    public void DieInstantlyKillsTheMob()
    {
        StartBattle(0, data: Level(new[] { Row(3) }, Row()));
        var mob = Mobs[0];
        var trigger = ScriptableObject.CreateInstance<AbilityTrigger>();
        // Probability 1, so the single trigger call is expected to run its event.
        trigger.probability = 1;
        trigger.abilityEvents = new List<AbilityEvent> { ScriptableObject.CreateInstance<DieInstantlyEvent>() };
        trigger.abilityBuffs = new List<BuffTemplate>();
        trigger.ExecuteTrigger(mob);
        Assert.True(mob.IsDead());
        // The instant death counts as a kill for the achievement.
        Assert.Equal(1, GameContext.Instance.GetAchieveProfiles().killMonsters);
    }

    // ---- job 6: the new-enemy intro ----

    [Theory]
    [InlineData(0, "Elf")]
    [InlineData(1, "精灵")]
    public void ANewEnemyKindIsIntroducedOnce(int language, string name)
    {
        PlayerPrefs.SetInt("LanguageID", language);
        // mobTipsRecord1 0 marks no kind as seen, so level 2's kinds open the window.
        StartBattle(2, p => p.mobTipsRecord1 = 0);
        Run("wait 0.5");
        // While the window shows, timeScale is 0 until Confirm is tapped.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(name, GameObject.Find("enemyName").GetComponent<Text>().text);
        Run("tap Confirm");
        Assert.Null(GameObject.Find("NewEnemyTips/GameObject"));
        Assert.Equal(1f, Time.timeScale);
        // Confirming records the kinds as seen, leaving the record at 0b11 (3).
        Assert.Equal(0b11, Profile.mobTipsRecord1);

        // Loading the battle again shows no window, since the record now holds those kinds.
        Engine.LoadNow(3);
        Run("wait 5");
        Assert.Null(GameObject.Find("NewEnemyTips/GameObject"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ClosingTheNewEnemyWindowAtOnceLeavesTheGameRunning()
    {
        // The window's Start hides it in the first frame; it opens once the battle is under way.
        StartBattle(2, p => p.mobTipsRecord1 = 0, wait: 0.1f);
        // Polls for up to 600 frames until the window appears.
        for (int i = 0; i < 600 && GameObject.Find("NewEnemyTips/GameObject") == null; i++) Engine.Frame();
        Run("tap Confirm");
        Run("wait 1");
        Assert.Null(GameObject.Find("NewEnemyTips/GameObject"));
        Assert.Equal(1f, Time.timeScale);
    }

    // ---- job 7: the end of a battle ----

    [Fact]
    public void ClearingTheLastRoundWinsTheLevel()
    {
        StartBattle(0);
        // At most 15 volleys aimed at (500, 1300), stopping as soon as the state leaves Gaming.
        for (int i = 0; i < 15 && SolbeLor.Singleton<GameStateViewer>.Instance.gameState == GameState.Gaming; i++)
        {
            Shoot(500, 1300);
            WaitVolley();
        }
        Assert.True(TestGameManager.instance.currentLevelResult.IsWin);
        Assert.Equal(GameState.Clearing, SolbeLor.Singleton<GameStateViewer>.Instance.gameState);
        Run("wait 2.5");
        Assert.True(GameContext.WinGameOnTheLastOne);
    }

    [Fact]
    public void OnlyBricksLeftAfterTheLastRoundWins()
    {
        StartBattle(0, data: Level(new[] { Row(4, 1) }, Row()));
        var goblin = Mobs.Single(m => !(m is BrickUnit));
        goblin.takeDamage(100, Vector2.zero, false);
        Run("wait 1.5");
        Assert.Single(Mobs);
        // One more round with only the brick left ends the level as a win.
        SkipRound();
        Assert.True(TestGameManager.instance.currentLevelResult.IsWin);
    }

    [Fact]
    public void TheHeroAtZeroHpLoses()
    {
        // With seven rows the golem row starts one step lower than in
        // CancelRecallsTheBallsAndStepsTheMobsTowardsTheHero, so all six crash in the first round:
        // 6 × 2 = 12 against 10 hp, which reads back as 0.
        StartBattle(0, data: Level(new[] { Row(3, 3, 3, 3, 3, 3), Row(), Row(), Row(), Row(), Row(), Row() }, Row()));
        SkipRound();
        Assert.Equal(0, Hero.hp);
        Assert.False(TestGameManager.instance.currentLevelResult.IsWin);
        Assert.Equal(GameState.Clearing, SolbeLor.Singleton<GameStateViewer>.Instance.gameState);
        // Once the state is Clearing, a shot launches nothing.
        Shoot();
        Assert.False(BulletsManager.instance.IsShooting);
    }
}

static class TestExtensions
{
    /// <summary>
    /// Runs the setter on the object and returns that same object, so it can be set up inside an
    /// expression, as with the shield buff above.
    /// </summary>
    public static T With<T>(this T o, Action<T> set)
    {
        set(o);
        return o;
    }
}
