using System;
using UnityEngine.UI;

/// <summary>
/// 主界面侧边按钮
/// </summary>
[Serializable]
public class SidePanel
{
    public Button Setting;
}
