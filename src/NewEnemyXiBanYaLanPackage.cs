using UnityEngine;

/// <summary>
/// 新敌人介绍 西班牙语
/// </summary>
public class NewEnemyXiBanYaLanPackage : ScriptableObject
{
    public NewEnemeyEnLanPackageData[] dataArray;
}
