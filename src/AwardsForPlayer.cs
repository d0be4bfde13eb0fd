/*
 * Holds one reward bundle, a map from each award kind to its amount, which the reward display
 * reads to build its entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class AwardsForPlayer
{
    public enum AwardItem
    {
        coin,
        diamond,
        greenStone,
        stamina,
        yellowStone,
        purpleStone,
    }

    public Dictionary<AwardItem, int> contentInfoDic;

    public AwardsForPlayer()
    {
        contentInfoDic = new Dictionary<AwardItem, int>();

    }

    public AwardItem awardItem;
}
