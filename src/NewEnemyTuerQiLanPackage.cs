using UnityEngine;

/// <summary>
/// 新敌人介绍 土耳其语
/// </summary>
public class NewEnemyTuerQiLanPackage : ScriptableObject
{
    public NewEnemeyEnLanPackageData[] dataArray;
}
