using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>Boots to the main menu, then enters the level's battle as the level-start panel does.</summary>
    void StartBattle(int level, Action<UserProfiles> profile = null)
    {
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(2);
        Profile.curGameLevelIndex = level;
        profile?.Invoke(Profile);
        GameContext.Instance.ApplyAllSpecialUpgrade();
        Engine.LoadNow(3);
        Run("wait 4.5");
    }

    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();

    static BaseUnit[] Mobs => GridManager.instance.enemyList.ToArray();

    static void Aim(int x, int y)
    {
        Run("press 540 1200");
        Run("drag " + x + " " + y);
    }

    /// <summary>Runs frames until the volley's balls are all back, failing after the given seconds.</summary>
    static void WaitVolley(float seconds = 15)
    {
        for (int i = 0; i < seconds * 60 && BulletsManager.instance.IsShooting; i++) Engine.Frame();
        Assert.False(BulletsManager.instance.IsShooting);
        Run("wait 0.5");
    }

    [Fact]
    public void AVolleyLaunchesTheBallsAndTheNextRoundSteps()
    {
        StartBattle(0);
        Assert.Equal(1, GridManager.instance.currentRound);
        var first = Mobs.Select(m => (m, m.transform.position.y)).ToArray();
        Assert.Equal(5, first.Length);
        Assert.All(Mobs, m => Assert.Equal(10, m.maxHp));

        Aim(140, 900);
        var line = TestGameManager.instance.aimLine;
        Assert.True(line.gameObject.activeSelf && line.IsDirLegal);
        Assert.InRange(line.transform.eulerAngles.z, 45, 70);
        Run("release");
        Assert.False(line.gameObject.activeSelf);
        var balls = BulletsManager.instance.curSkill.normalBullets;
        Assert.Equal(6, balls.Count);
        Assert.Equal(1, balls.Count(b => b.IsLaunch));
        Assert.True(balls.First().BallRb2d.velocity.x < 0 && balls.First().BallRb2d.velocity.y > 0);
        Run("wait 0.35");
        Assert.Equal(3, balls.Count(b => b.IsLaunch));

        WaitVolley();
        Assert.Equal(2, GridManager.instance.currentRound);
        foreach (var (mob, y) in first.Where(f => f.m != null && !f.m.IsDead()))
            Assert.Equal(y - 0.9f, mob.transform.position.y, 2);
        Assert.Contains(Mobs, m => m.name.StartsWith("enemy1_"));
    }

    [Fact]
    public void MobHpGrowsWithTheLevel()
    {
        StartBattle(8);
        var goblin = Mobs.First(m => m.EnemyID == 0);
        Assert.Equal(10 + 10, goblin.maxHp);
        Assert.Equal(goblin.maxHp, goblin.hpbar.MaxValue);
    }
}
