using System;
using UnityEngine;

/// <summary>
/// 成就面板
/// </summary>
[Serializable]
public class Achievement
{
    public GameObject AchievementPanel;
}
