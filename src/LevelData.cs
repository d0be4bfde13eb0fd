using System;
using System.Collections.Generic;

/// <summary>
/// 关卡数据
/// </summary>
[Serializable]
public class LevelData
{
    public float speed;
    public int needKill;
    public int stamina;
    public AchievementReward star1reward;
    public AchievementReward star2reward;
    public AchievementReward star3reward;

    public List<List<int>> GetMobDeployFromOne()
    {
        throw new NotImplementedException("issue 9");
    }

    public List<List<int>> GetPreSpawnMobs()
    {
        throw new NotImplementedException("issue 9");
    }
}
