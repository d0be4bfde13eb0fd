using UnityEngine;

/// <summary>
/// 关卡按钮
/// </summary>
public class LevelBtnCtr : MonoBehaviour
{
    public bool IsPass
    {
        get { throw new System.NotImplementedException("issue 3"); }
    }
}
