/// <summary>
/// 成就类型；名字用在统计事件名里
/// </summary>
public enum AchievementEnum
{
    FinishLevel,
    PerfectFinishLevel,
    killEnemy,
    Combo,
    EarnGold,
    ownChar,
    UnlockGZ,
    UnlockSpell,
    Upgrade,
    /// <summary>
    /// none comes last, after the nine real achievement types.
    /// </summary>
    none
}
