/*
 * Opens the level's chest reward and marks it redeemed only on the first die call; base.die still
 * runs on every call.
 */
using UnityEngine;

/// <summary>
/// 宝箱怪：每关只能领一次，被打死时记下
/// </summary>
public class TreasureChestUnit : BaseUnit
{
    public override void die()
    {
        if (!isDead)
        {
            int level = GameContext.Instance.GetUserProfiles().curGameLevelIndex;
            BattleSceneUI.Instance.treasureChest.Open(GameContext.Instance.chestMgr.GetChest(level));
            GameContext.Instance.chestMgr.RedeemChest(level);
        }
        base.die();
    }
}
