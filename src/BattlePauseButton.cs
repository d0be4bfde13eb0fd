using UnityEngine;

/// <summary>
/// 战斗暂停按钮
/// </summary>
public class BattlePauseButton : MonoBehaviour
{
    public static BattlePauseButton Instance;

    public void SetActive(bool active)
    {
        throw new System.NotImplementedException("issue 4");
    }

    public bool ImageClear()
    {
        throw new System.NotImplementedException("issue 4");
    }
}
