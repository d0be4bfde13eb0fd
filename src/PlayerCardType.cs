/// <summary>
/// 升级卡片类型；用作卡片列表的下标
/// </summary>
public enum PlayerCardType
{
    Ball = 0,
    Defence = 1,
    PassiveSkill = 2
}
