/// <summary>
/// 战斗场景的状态
/// </summary>
public enum GameState
{
    Gaming,
    Clearing,
    WaitingBack2MainMenu
}
