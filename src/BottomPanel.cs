/*
 * Serializable groups of inspector references for the four bottom tabs, each a button with an
 * active and a disabled image, plus the panel's root.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面底部的四个页签
/// </summary>
[Serializable]
public class BottomPanel
{
    [Serializable]
    public class Tab
    {
        public Button button;
        public Image active;
        public Image disable;
    }

    public Tab chooseLevel;
    public Tab character;
    public Tab achievement;
    public Tab store;
    public GameObject BottomPanelGameobject;
}
