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
            GameContext.Instance.chestMgr.RedeemChest(GameContext.Instance.GetUserProfiles().curGameLevelIndex);
        }
        base.die();
    }
}
