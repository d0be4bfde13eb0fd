/// <summary>
/// 成就状态；顺序即排序顺序
/// </summary>
public enum AchieveState
{
    Null,
    NotStart,
    OnGoing,
    CanGet,
    Finish
}
