using UnityEngine;

/// <summary>
/// 新敌人介绍 中文
/// </summary>
public class NewEnemyZhLanPackage : ScriptableObject
{
    public NewEnemeyEnLanPackageData[] dataArray;
}
