using UnityEngine;

/// <summary>
/// 新敌人介绍 繁体中文
/// </summary>
public class NewEnemyZhFanLanPackage : ScriptableObject
{
    public NewEnemeyEnLanPackageData[] dataArray;
}
