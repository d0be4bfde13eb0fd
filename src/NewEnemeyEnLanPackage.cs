using UnityEngine;

/// <summary>
/// 新敌人介绍 英语
/// </summary>
public class NewEnemeyEnLanPackage : ScriptableObject
{
    public NewEnemeyEnLanPackageData[] dataArray;
}
