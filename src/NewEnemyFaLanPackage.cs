using UnityEngine;

/// <summary>
/// 新敌人介绍 法语
/// </summary>
public class NewEnemyFaLanPackage : ScriptableObject
{
    public NewEnemyFaLanPackageData[] dataArray;
}
