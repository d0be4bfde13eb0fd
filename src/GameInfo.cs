/// <summary>
/// 当前章节（从 0 开始）
/// </summary>
public static class GameInfo
{
    public static int ChapterID;
}
