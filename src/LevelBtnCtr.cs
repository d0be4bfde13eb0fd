using UnityEngine;

/// <summary>
/// 关卡按钮
/// </summary>
public class LevelBtnCtr : MonoBehaviour
{
    /// <summary>
    /// 关卡已到达（已通关或当前关）
    /// </summary>
    public bool IsPass
    {
        get { return GameContext.Instance.GetLevelResult(GetComponent<LevelIcon>().levelID) != null; }
    }
}
