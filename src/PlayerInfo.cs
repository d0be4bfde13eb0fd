/// <summary>
/// 玩家资源显示编号
/// </summary>
public static class PlayerInfo
{
    public const int PIECE = 4;
}
