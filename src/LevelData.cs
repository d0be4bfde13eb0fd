using System;
using System.Collections.Generic;

/// <summary>
/// 关卡数据
/// Mob codes in the rows count from one: 0 is an empty cell, n is the mob prefab n-1 of the grid.
/// </summary>
[Serializable]
public class LevelData
{
    public float speed;
    public int needKill;
    public int stamina;
    /// <summary>
    /// 三星条件：结束时英雄至少剩下的血量
    /// </summary>
    public int hpRequirement;
    public AchievementReward star1reward;
    public AchievementReward star2reward;
    public AchievementReward star3reward;
    /// <summary>
    /// 开局已在场上的怪物行，第一行离英雄最近
    /// </summary>
    public List<List<int>> preSpawnMobs;
    /// <summary>
    /// 每回合从顶部出现的一行怪物
    /// </summary>
    public List<List<int>> mobDeploy;

    /// <summary>
    /// 每回合的出怪行：副本，编号减一成为怪物预制体的下标（空格为 -1）
    /// </summary>
    public List<List<int>> GetMobDeployFromOne()
    {
        return FromOne(mobDeploy);
    }

    public List<List<int>> GetPreSpawnMobs()
    {
        return FromOne(preSpawnMobs);
    }

    static List<List<int>> FromOne(List<List<int>> rows)
    {
        List<List<int>> result = new List<List<int>>();
        foreach (List<int> row in rows)
        {
            result.Add(row.ConvertAll(code => code - 1));
        }
        return result;
    }
}
