using UnityEngine;

/// <summary>
/// 回到选关页时提示可解锁的新角色
/// </summary>
public class UnlockNewRoleCtr : MonoBehaviour
{
    public void OnChooseLevelPage()
    {
        throw new System.NotImplementedException("issue 3");
    }
}
