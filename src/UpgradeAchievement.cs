/*
 * Achievement counted in upgrades: the target comes from the serialized upgradeTimes field and
 * progress from the shared achievement profile.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeAchievement : AbstractAchievement
{
    public int upgradeTimes;
    
    public override int GetDemandValue()
    {
        return upgradeTimes;
    }

    public override int GetCurrentValue()
    {
        // Progress is read from the profile on each call rather than kept here.
        return GameContext.Instance.GetAchieveProfiles().upGradeTimes;
    }

    public override AchievementEnum GetAchieveType()
    {
        return AchievementEnum.Upgrade;
    }
}
