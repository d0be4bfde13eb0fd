using UnityEngine;

/// <summary>
/// 新敌人介绍 葡萄牙语
/// </summary>
public class NewEnemyPuTaoYaLanPackage : ScriptableObject
{
    public NewEnemyPuTaoYaLanPackageData[] dataArray;
}
