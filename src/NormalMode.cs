/// <summary>
/// 普通模式：瞄准后发射普通小球
/// </summary>
public class NormalMode
{
}
