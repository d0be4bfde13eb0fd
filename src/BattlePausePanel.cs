using UnityEngine;

/// <summary>
/// 战斗暂停面板
/// </summary>
public class BattlePausePanel : MonoBehaviour
{
    /// <summary>
    /// 设置里的音乐开关：1 开，-1 关
    /// </summary>
    public void SetMusicVolume(int v)
    {
        GameContext.Instance.SetMusicVolume((v + 1) / 2);
    }
}
