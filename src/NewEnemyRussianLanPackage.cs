using UnityEngine;

/// <summary>
/// 新敌人介绍 俄语
/// </summary>
public class NewEnemyRussianLanPackage : ScriptableObject
{
    public NewEnemeyEnLanPackageData[] dataArray;
}
