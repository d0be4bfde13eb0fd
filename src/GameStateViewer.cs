using SolbeLor;

/// <summary>
/// 记录战斗场景当前状态
/// </summary>
public class GameStateViewer : Singleton<GameStateViewer>
{
    public GameState gameState;
}
