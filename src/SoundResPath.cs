/// <summary>
/// 音效表里的声音编号
/// </summary>
public enum SoundResPath
{
    STARTSOUND = 30
}
