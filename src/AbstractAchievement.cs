/*
 * Base for achievements, each pairing a reward with a required value, current progress and a type.
 */
using UnityEngine;

public abstract class AbstractAchievement
{
    public AchievementReward reward;
    
    public abstract int GetDemandValue();

    public abstract int GetCurrentValue();

    public abstract AchievementEnum GetAchieveType();
}
