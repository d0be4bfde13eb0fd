/// <summary>
/// 单位状态
/// </summary>
public enum UnitState
{
    idle,
    hit,
    die
}
