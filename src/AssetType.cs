/// <summary>
/// 音效编号（资源里的声音）
/// </summary>
public enum AssetType
{
    Barrier_Disable = 16,
    light_bell = 21
}
