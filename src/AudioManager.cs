/*
 * Plays interface sounds by index into a clip table through one AudioSource added on wake. Every
 * typed overload casts its enum to an int, so an enum value is simply a slot in the table. The
 * on/off flag is read from PlayerPrefs "Sound" (default 1, on) and later changed by
 * SetSoundEffect.
 */
using UnityEngine;

/// <summary>
/// 界面音效：按编号播放音效表里的声音；音效开关由设置面板控制
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Whichever instance woke last is the one reached from other scripts.
    /// </summary>
    public static AudioManager Instance;

    public const int ButtonClick = 0;
    public const int ButtonClosed = 4;

    public enum AUDIOID
    {
        CLICK = 0,
        FLIP = 7
    }

    public enum AudioName
    {
        Achievement = 19
    }

    /// <summary>
    /// 音效表：0 点击 … 30
    /// </summary>
    public AudioClip[] audioClips;

    private AudioSource source;
    private bool soundOn;

    void Awake()
    {
        Instance = this;
        // With no clips assigned, 31 named clips fill the table so any index from 0 to 30 is in
        // range.
        if (audioClips == null || audioClips.Length == 0)
        {
            audioClips = new AudioClip[31];
            for (int i = 0; i < audioClips.Length; i++)
            {
                audioClips[i] = new AudioClip { name = "sfx" + i };
            }
        }
        source = gameObject.AddComponent<AudioSource>();
        soundOn = PlayerPrefs.GetInt("Sound", 1) == 1;
    }

    public AudioClip Play(int id)
    {
        // An index outside the table throws; when sound is off, the clip is still returned.
        AudioClip clip = audioClips[id];
        if (soundOn)
        {
            source.PlayOneShot(clip);
        }
        return clip;
    }

    public AudioClip Play(AUDIOID id)
    {
        return Play((int)id);
    }

    public AudioClip Play(AudioName id)
    {
        return Play((int)id);
    }

    public AudioClip Play(AssetType id)
    {
        return Play((int)id);
    }

    public AudioClip Play(GameSFX id)
    {
        return Play((int)id);
    }

    public AudioClip Play(SoundEnum id)
    {
        return Play((int)id);
    }

    /// <summary>
    /// 1 开 0 关
    /// </summary>
    public void SetSoundEffect(int v)
    {
        // Any value other than 1 turns sound off.
        soundOn = v == 1;
    }
}
