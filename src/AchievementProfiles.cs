using UnityEngine;

/// <summary>
/// Plain field bag of achievement counters. The first block holds running totals and the Completed
/// block holds the totals recorded at completion. -1 lies outside any count; GameContext keeps it
/// for a value never saved, where PlayerPrefsExtend.GetValue alone would give 0.
/// </summary>
public class AchievementProfiles
{
    /// <summary>
    /// 击杀数
    /// </summary>
    public int killMonsters;

    /// <summary>
    /// 通过关卡数
    /// </summary>
    public int completeLevel;

    /// <summary>
    /// 通关整章奖励只拿最后一关
    /// </summary>
    public int perfectCompleteLevel;

    /// <summary>
    /// 达成combo数次数
    /// </summary>
    public int comboTimes;

    /// <summary>
    /// 使用了火焰次数
    /// </summary>
    public int useFireSpellTimes;

    /// <summary>
    /// 使用了奥术次数
    /// </summary>
    public int useArcaneSpellTimes;

    /// <summary>
    /// 使用了闪电次数
    /// </summary>
    public int useLightningSpellTimes;

    /// <summary>
    /// 获得了金币数
    /// </summary>
    public int gainGold;

    /// <summary>
    /// 获得了魔法石次数
    /// </summary>
    public int gainMagicStone;

    /// <summary>
    /// 提升了角色升级次数
    /// </summary>
    public int upGradeTimes;

    /// <summary>
    /// 学习了专精次数
    /// </summary>
    public int learnGZ;

    /// <summary>
    /// 学习了几次技能升级
    /// </summary>
    public int learnSpell;

    /// <summary>
    /// 获得角色数
    /// </summary>
    public int ownChar;


    // 以下完成时记录的数值，计算需求时使用

    /// <summary>
    /// 完成时的击杀数
    /// </summary>
    public int CompletedkillMonsters = -1;

    /// <summary>
    /// 完成时的通关关卡数
    /// </summary>
    public int CompletedLevel = -1;

    /// <summary>
    /// 完成时通关整章奖励只拿最后一关
    /// </summary>
    public int CompletedPerfectLevel = -1;

    /// <summary>
    /// 完成时的combo次数
    /// </summary>
    public int CompletedComboTimes = -1;

    /// <summary>
    /// 完成时的火焰魔法使用次数
    /// </summary>
    public int CompletedUseFire = -1;

    /// <summary>
    /// 完成时的奥术魔法使用次数
    /// </summary>
    public int CompletedUseArcane = -1;

    /// <summary>
    /// 完成时闪电魔法使用次数
    /// </summary>
    public int CompletedUseLightning = -1;

    /// <summary>
    /// 完成时金币获得数
    /// </summary>
    public int CompletedGainGold = -1;

    /// <summary>
    /// 完成时获得魔法石次数
    /// </summary>
    public int CompletedGainMagicStone = -1;

    /// <summary>
    /// 完成时角色升级次数
    /// </summary>
    public int CompletedUpgradeTimes = -1;

    /// <summary>
    /// 完成时专精提升次数
    /// </summary>
    public int CompletedLearnGZ = -1;

    /// <summary>
    /// 完成时妖术提升次数
    /// </summary>
    public int CompletedLearnSpell = -1;

    /// <summary>
    /// 完成时角色获取数
    /// </summary>
    public int CompletedOwnChar = -1;
}
