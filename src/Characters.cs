using System;
using UnityEngine;

/// <summary>
/// 人物角色面板
/// </summary>
[Serializable]
public class Characters
{
    public GameObject CharacterPanel;
}
