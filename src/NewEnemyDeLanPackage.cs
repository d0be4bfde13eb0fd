using UnityEngine;

/// <summary>
/// 新敌人介绍 德语
/// </summary>
public class NewEnemyDeLanPackage : ScriptableObject
{
    public NewEnemyDeLanPackageData[] dataArray;
}
