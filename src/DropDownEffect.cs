using UnityEngine;

/// <summary>
/// 技能书按钮的下拉菜单
/// </summary>
public class DropDownEffect : MonoBehaviour
{
    public void DropMenu()
    {
        throw new System.NotImplementedException("issue 5");
    }
}
