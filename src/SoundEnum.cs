/// <summary>
/// 音效编号
/// </summary>
public enum SoundEnum
{
    UIClick = 0
}
