/// <summary>
/// 战斗中升级的回调
/// </summary>
public delegate void UpgradeDelegate();
