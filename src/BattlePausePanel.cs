using UnityEngine;

/// <summary>
/// 战斗暂停面板
/// </summary>
public class BattlePausePanel : MonoBehaviour
{
    public void SetMusicVolume(int v)
    {
        throw new System.NotImplementedException("issue 10");
    }
}
