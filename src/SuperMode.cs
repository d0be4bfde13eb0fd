/// <summary>
/// 过载模式：下一轮发射超级球
/// </summary>
public class SuperMode
{
}
