/// <summary>
/// 返回键指令
/// </summary>
public enum Directions
{
}
