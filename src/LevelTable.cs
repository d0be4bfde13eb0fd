using UnityEngine;

/// <summary>
/// 全部关卡的数据，按关卡序号排列
/// </summary>
public class LevelTable : ScriptableObject
{
    public LevelData[] levels;
}
