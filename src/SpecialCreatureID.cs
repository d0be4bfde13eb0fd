/// <summary>
/// 可解锁的特殊角色，与角色序号一致
/// </summary>
public enum SpecialCreatureID
{
    FireKing = 1,
    LightningKing = 2,
    IceQueen = 3
}
