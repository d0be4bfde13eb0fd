/*
 * ScriptableObject configuration holding one tier array per achievement category, plus the reward
 * and tier types those arrays use. GetAchieveListContents reads the saved per-category counters
 * and turns each array into one AchieveListItem describing the next unclaimed tier. Each item
 * carries a callback that increments its counter and calls CompleteAchieve, which logs analytics
 * events, adds the tier's reward to the user profile and saves. Tier subclasses take their demand
 * from a serialized field or a fixed number and read their current progress from the saved
 * profiles, so every tier in a category shares one progress value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets the configuration be created as an asset from the editor's create menu.
/// </summary>
[CreateAssetMenu(menuName = "成就系统配置")]
public class AchievementMgr : ScriptableObject
{
    [Tooltip("学会过载")]
    public GameEventLearnGZAchievement[] learnGZ;

    [Tooltip("学会技能")]
    public GameEventLearnSpellAchievement[] learnSpell;

    [Tooltip("完成关卡")]
    public CompleteLevelAchievement[] completeLevel;

    [Tooltip("三星完成关卡")]
    public PerfectCompleteLevelAchievement[] perfectCompleteLevel;

    [Tooltip("消灭怪物")]
    public KillMobAchievement[] killMob;

    [Tooltip("累计连击数")]
    public ComboAchievement[] combo;

    [Tooltip("累计升级次数")]
    public UpgradeAchievement[] upgrade;

    [Tooltip("累计获得金币")]
    public GainGOLDAchievement[] gainGold;

    [Tooltip("解锁英雄数量")]
    public OwnCharAchievement[] ownChar;

    /// <summary>
    /// Loaded lazily by GetAchieveListContents and reassigned by GetReward; both read it from
    /// GameContext.
    /// </summary>
    private AchievementProfiles profile;

    /// <summary>
    /// Builds nine new entries on every call, in a fixed order: levels, perfect levels, kills,
    /// combos, gold, upgrades, GZ, spells, owned characters. Callers locate an entry by its
    /// achieveType, not by its position.
    /// </summary>
    public List<AchieveListItem> GetAchieveListContents()
    {
        if(profile==null)
        {
            profile = GameContext.Instance.GetAchieveProfiles();
        }
        List<AchieveListItem> list = new List<AchieveListItem>();

        var item = GetCurrentAchieveItemInfo(profile.CompletedLevel, completeLevel);
        // The callback increments before it completes, so the index it pays out equals the tier
        // shown: a counter of 2 displays tier 3 and, on claim, becomes 3 and pays
        // completeLevel[3].
        item.OnCompleteCurrentAcheve = () => {
            profile.CompletedLevel++;
            CompleteAchieve(profile.CompletedLevel, completeLevel);
        };
        list.Add(item);

        item = GetCurrentAchieveItemInfo(profile.CompletedPerfectLevel, perfectCompleteLevel);
        item.OnCompleteCurrentAcheve = () => {
            profile.CompletedPerfectLevel++;
            CompleteAchieve(profile.CompletedPerfectLevel, perfectCompleteLevel);
        };
        list.Add(item);

        item = GetCurrentAchieveItemInfo(profile.CompletedkillMonsters, killMob);
        item.OnCompleteCurrentAcheve = () => {
            profile.CompletedkillMonsters++;
            CompleteAchieve(profile.CompletedkillMonsters, killMob);
        };
        list.Add(item);

        item = GetCurrentAchieveItemInfo(profile.CompletedComboTimes, combo);
        item.OnCompleteCurrentAcheve = () => {
            profile.CompletedComboTimes++;
            CompleteAchieve(profile.CompletedComboTimes, combo);
        };
        list.Add(item);

        item = GetCurrentAchieveItemInfo(profile.CompletedGainGold, gainGold);
        item.OnCompleteCurrentAcheve = () => {
            profile.CompletedGainGold++;
            CompleteAchieve(profile.CompletedGainGold, gainGold);
        };
        list.Add(item);

        item = GetCurrentAchieveItemInfo(profile.CompletedUpgradeTimes, upgrade);
        item.OnCompleteCurrentAcheve = () => {
            profile.CompletedUpgradeTimes++;
            CompleteAchieve(profile.CompletedUpgradeTimes, upgrade);
        };
        list.Add(item);

        item = GetCurrentAchieveItemInfo(profile.CompletedLearnGZ, learnGZ);
        item.OnCompleteCurrentAcheve = () => {
            profile.CompletedLearnGZ++;
            CompleteAchieve(profile.CompletedLearnGZ, learnGZ);
        };
        list.Add(item);
        
        item = GetCurrentAchieveItemInfo(profile.CompletedLearnSpell, learnSpell);
        item.OnCompleteCurrentAcheve = () => {
            profile.CompletedLearnSpell++;
            CompleteAchieve(profile.CompletedLearnSpell, learnSpell);
        };
        list.Add(item);

        item = GetCurrentAchieveItemInfo(profile.CompletedOwnChar, ownChar);
        item.OnCompleteCurrentAcheve = () => {
            profile.CompletedOwnChar++;
            CompleteAchieve(profile.CompletedOwnChar, ownChar);
        };
        list.Add(item);

        return list;
    }

    /// <summary>
    /// 通过已完成关卡数获取当前完成的任务信息
    /// </summary>
    public AchieveListItem GetCurrentAchieveItemInfo(int completedIndex,AbstractAchievement[] achieveItemArray)
    {
        int demandIndex = completedIndex + 1;
        if (completedIndex >= achieveItemArray.Length-1)
        {
            var lastAchieveItem = achieveItemArray[achieveItemArray.Length - 1];
            return new AchieveListItem()
            {
                achieveType = lastAchieveItem.GetAchieveType(),
                level = completedIndex,
                currentValue = lastAchieveItem.GetCurrentValue(),
                demandValue = lastAchieveItem.GetDemandValue(),
                desc = "ALL COMPLETED",
                reward = null,
                isComplete = false,
                isAllComplete = true
            };
        }
        var demandAchieveItem = achieveItemArray[demandIndex];

        var result = new AchieveListItem()
        {
            achieveType = demandAchieveItem.GetAchieveType(),
            currentValue = demandAchieveItem.GetCurrentValue(),
            demandValue = demandAchieveItem.GetDemandValue(),
            reward = demandAchieveItem.reward,
            level = demandIndex
        };
        // Progress at or above the demand marks the tier as claimable; a category's progress can
        // satisfy several tiers at once, but they are claimed one at a time.
        if (result.currentValue >= result.demandValue)
        {
            result.isComplete = true;
        }
        else
        {
            result.isComplete = false;
        }

        return result;
    }

    /// <summary>
    /// Pays out the tier at completedIndex; an index past the end logs an error and returns without
    /// granting or saving.
    /// </summary>
    public void CompleteAchieve(int completedIndex, AbstractAchievement[] achieveArray)
    {
        if(completedIndex>=achieveArray.Length)
        {
            Debug.LogError("成就完成等级" + completedIndex + "超出上限"+(achieveArray.Length-1));
            return;
        }
        var completedAchieve = achieveArray[completedIndex];

        //埋点，完成成就，领取奖励
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Finish"+ completedAchieve.GetAchieveType().ToString()+ completedAchieve.GetDemandValue().ToString()+ "AchievementBonus");
        GetReward(completedAchieve.reward);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Receive" + completedAchieve.GetAchieveType().ToString() + completedAchieve.GetDemandValue().ToString() + "AchievementBonus");

        // Saving here persists both the counter increment done by the callback and the reward just
        // added.
        GameContext.Instance.SaveAll();


    }

    /// <summary>
    /// Grants the five basic currencies but not the three stone types. It also adds the gold and
    /// magic stone into the achievement tallies, so claiming 100 gold here raises the gainGold
    /// value that GainGOLDAchievement reports as progress.
    /// </summary>
    public void GetReward(AchievementReward reward)
    {
        UserProfiles userProfiles = GameContext.Instance.GetUserProfiles();
        userProfiles.Diamond += reward.diamondReward;
        userProfiles.Gold += reward.goldReward;
        userProfiles.MagicStone += reward.magicStoneReward;
        userProfiles.Stamina += reward.staminaReward;
        userProfiles.BookPage += reward.bookPageReward;
        Debug.Log("get diamond:" + reward.diamondReward);
        Debug.Log("get gold:" + reward.goldReward);
        Debug.Log("get magic stone:" + reward.magicStoneReward);
        Debug.Log("get stamina:" + reward.staminaReward);
        Debug.Log("get bookPage:" + reward.bookPageReward);

        profile = GameContext.Instance.GetAchieveProfiles();
        profile.gainGold += reward.goldReward;
        profile.gainMagicStone += reward.magicStoneReward;


    }
}

[Serializable]
public class AchievementReward
{
    public int goldReward = 0;
    public int magicStoneReward = 0;
    public int staminaReward = 0;
    public int diamondReward = 0;
    public int bookPageReward = 0;

    /// <summary>
    /// 血石
    /// </summary>
    public int hpStone = 0;
    /// <summary>
    /// 力石
    /// </summary>
    public int dmgStone = 0;
    /// <summary>
    /// 魔石
    /// </summary>
    public int effectStone = 0;

    /// <summary>
    /// Unlike the manager's GetReward, this one also grants the three stone types, saves right
    /// away, and leaves the achievement tallies untouched.
    /// </summary>
    public static void GetReward(AchievementReward reward)
    {
        UserProfiles userProfiles = GameContext.Instance.GetUserProfiles();
        userProfiles.Diamond += reward.diamondReward;
        userProfiles.Gold += reward.goldReward;
        userProfiles.MagicStone += reward.magicStoneReward;
        userProfiles.Stamina += reward.staminaReward;
        userProfiles.BookPage += reward.bookPageReward;

        userProfiles.hpStone += reward.hpStone;
        userProfiles.dmgStone += reward.dmgStone;
        userProfiles.effectStone += reward.effectStone;

        GameContext.Instance.SaveAll();
    }
}

[Serializable]
public class CompleteLevelAchievement : AbstractAchievement
{
    public int completeLevel;

    public override int GetDemandValue()
    {
        return completeLevel;
    }

    /// <summary>
    /// Every tier in this category reads the same profile counter; only the demand differs from
    /// tier to tier.
    /// </summary>
    public override int GetCurrentValue()
    {
        return GameContext.Instance.GetAchieveProfiles().completeLevel;
    }
    public override AchievementEnum GetAchieveType()
    {
        return AchievementEnum.FinishLevel;
    }

}

[Serializable]
public class PerfectCompleteLevelAchievement : AbstractAchievement
{
    public int completeLevel;

    public override int GetDemandValue()
    {
        return completeLevel;
    }

    public override int GetCurrentValue()
    {
        return GameContext.Instance.GetAchieveProfiles().perfectCompleteLevel;
    }
    public override AchievementEnum GetAchieveType()
    {
        return AchievementEnum.PerfectFinishLevel;

    }
}

[Serializable]
public class KillMobAchievement: AbstractAchievement
{
    public int demandKill;

    public override int GetDemandValue()
    {
        return demandKill;

    }

    public override int GetCurrentValue()
    {
        return GameContext.Instance.GetAchieveProfiles().killMonsters;
    }
    public override AchievementEnum GetAchieveType()
    {
        return AchievementEnum.killEnemy;

    }
}

[Serializable]
public class ComboAchievement:AbstractAchievement
{
    public int comboTimes;

    public override int GetDemandValue()
    {
        return comboTimes;
    }

    public override int GetCurrentValue()
    {
        return GameContext.Instance.GetAchieveProfiles().comboTimes;
    }
    public override AchievementEnum GetAchieveType()
    {
        return AchievementEnum.Combo;

    }
}

[Serializable]
public class GainGOLDAchievement: AbstractAchievement
{
    public int amount;

    public override int GetDemandValue()
    {
        return amount;
    }

    public override int GetCurrentValue()
    {
        return GameContext.Instance.GetAchieveProfiles().gainGold;
    }
    public override AchievementEnum GetAchieveType()
    {
        return AchievementEnum.EarnGold;

    }
}

[Serializable]
public class OwnCharAchievement : AbstractAchievement 
{
    public int amount;

    public override AchievementEnum GetAchieveType()
    {
        return AchievementEnum.ownChar;
    }

    /// <summary>
    /// Starts at 1 and adds one for each nonzero unlock flag, so the result runs from 1 to 4; for
    /// example, two unlocked flags give 3.
    /// </summary>
    public override int GetCurrentValue()
    {

        UserProfiles userProfiles = GameContext.Instance.GetUserProfiles();
        int ownCharAmount = 1;
        if (userProfiles.huoyanUnlock != 0)
        {
            ownCharAmount++;
        }
        if (userProfiles.leidianUnlock != 0)
        {
            ownCharAmount++;
        }
        if (userProfiles.hanbingUnlock != 0)
        {
            ownCharAmount++;
        }
        return ownCharAmount;
    }

    public override int GetDemandValue()
    {
        return amount;
    }


}

[Serializable]
public class GameEventLearnGZAchievement : AbstractAchievement
{
    public string description = "LEARN GZ";

    /// <summary>
    /// Fixed demand of 3, compared with curLevelIndex - 1: a curLevelIndex of 4 gives progress 3
    /// and makes the tier claimable.
    /// </summary>
    public override int GetDemandValue()
    {
        return 3;
    }

    public override int GetCurrentValue()
    {
        return GameContext.Instance.GetUserProfiles().curLevelIndex-1;
    }
    public override AchievementEnum GetAchieveType()
    {
        return AchievementEnum.UnlockGZ;

    }
}


[Serializable]
public class GameEventLearnSpellAchievement : AbstractAchievement
{
    public string description = "LEARN SKILL";

    /// <summary>
    /// Fixed demand of 6, with the same level-based progress as the GZ tiers, so a curLevelIndex of
    /// 7 is needed.
    /// </summary>
    public override int GetDemandValue()
    {
        return 6;
    }

    public override int GetCurrentValue()
    {
        return GameContext.Instance.GetUserProfiles().curLevelIndex - 1;
    }
    public override AchievementEnum GetAchieveType()
    {
        return AchievementEnum.UnlockSpell;
    }


}
/// <summary>
/// A snapshot of one category's next tier, handed to the UI. level is the next tier's index, or the
/// counter once all tiers are complete; OnCompleteCurrentAcheve is filled in by
/// GetAchieveListContents.
/// </summary>
public class AchieveListItem
{
    public AchievementEnum achieveType;

    public int level;
    public bool isComplete;
    public bool isAllComplete;
    public string desc;
    public int demandValue;
    public int currentValue;
    public AchievementReward reward;

    public Action OnCompleteCurrentAcheve;

    /// <summary>
    /// Used for logging and shows only desc and isComplete, so desc is null for entries that are
    /// not all complete.
    /// </summary>
    public override string ToString()
    {
        return "desc: " + desc + "\nisComplete: " + isComplete;
    }

}
