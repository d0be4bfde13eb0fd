/// <summary>
/// 当前所处的界面阶段，教程据此判断是否开始
/// </summary>
public static class StageState
{
    public enum StageName
    {
        NULL,
        ChooseLevel,
        BattleTimeLevel4,
        BattleTimeLevel11
    }

    /// <summary>
    /// A static enum starts at its first value, NULL, until some screen sets it.
    /// </summary>
    public static StageName stageName;
}
