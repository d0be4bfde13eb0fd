using UnityEngine;

/// <summary>
/// Both switches and both volumes start at 1 on a fresh object.
/// </summary>
public class GameConfigs
{
    /// <summary>
    /// 音乐
    /// </summary>
    public int music = 1;

    /// <summary>
    /// 音效
    /// </summary>
    public int sound = 1;

    /// <summary>
    /// 音量
    /// </summary>
    public float musicVolume = 1;

    /// <summary>
    /// 音效
    /// </summary>
    public float soundVolume = 1;

};
