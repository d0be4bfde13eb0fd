/// <summary>
/// 广告奖励类型；石头从 watch2Green 起依次排列，AdMgr 减 4 得到石头序号
/// </summary>
public enum RewardType
{
    watch2Stamina,
    watch2Gold,
    watch2Star,
    watch2Revive,
    watch2Green = 4,
    watch2Yellow,
    watch2Purple
}
