/// <summary>
/// 战斗界面的音效编号
/// </summary>
public enum GameSFX
{
    ButtonUI = 0
}
