/*
 * Plays battle sound effects through one shared AudioSource. Every Play helper goes through
 * PlayAt, which does nothing when sound is off or the clip is missing. One-shot clips layer on the
 * source, while a looping clip replaces the source's clip and restarts it. The position argument
 * is accepted but not used for placement, so all sounds play from the source.
 */
using UnityEngine;

/// <summary>
/// 战斗音效
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public bool SoundOn = true;

    public AudioSource source;
    /// <summary>
    /// 击中音效，按怪物的护甲类型（BaseUnit.ArmorType）排列
    /// </summary>
    public AudioClip[] hitSounds;
    public AudioClip crtHitSound;
    public AudioClip shieldHitSound;
    public AudioClip shootSound;
    public AudioClip shootWallSound;
    public AudioClip crashWallSound;
    public AudioClip sheepCrashWallSound;
    public AudioClip blackholeShieldSound;
    public AudioClip sheepDieSound;
    public AudioClip bombBlastSound;
    public AudioClip battleUpgradeSound;
    public AudioClip clickReadySound;
    public AudioClip clickNotReadySound;

    void Awake()
    {
        instance = this;
    }

    public void PlayAt(Vector3 position, AudioClip clip, bool loop = false)
    {
        if (!SoundOn || clip == null)
        {
            return;
        }
        // Loop mode takes over the source: a later looping call replaces this clip, and one-shot
        // clips still play on top of it.
        if (loop)
        {
            source.clip = clip;
            source.loop = true;
            source.Play();
        }
        else
        {
            source.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// The hit clip is picked by the unit's armor type cast to int, so hitSounds needs an entry at
    /// each armor value's index.
    /// </summary>
    public void PlayHit(BaseUnit unit) { PlayAt(unit.transform.position, hitSounds[(int)unit.armorType]); }
    public void PlayCrtHit(BaseUnit unit) { PlayAt(unit.transform.position, crtHitSound); }
    public void PlayShieldHit(BaseUnit unit) { PlayAt(unit.transform.position, shieldHitSound); }
    public void PlayShootAt(Vector3 position) { PlayAt(position, shootSound); }
    public void PlayShootWall(Transform target) { PlayAt(target.position, shootWallSound); }
    public void PlayCrashWall(Transform target) { PlayAt(target.position, crashWallSound); }
    public void PlaySheepCrashWall(Transform target) { PlayAt(target.position, sheepCrashWallSound); }
    public void PlayBlackholeShield(Transform target) { PlayAt(target.position, blackholeShieldSound); }
    public void PlaySheepDieAt(Vector3 position) { PlayAt(position, sheepDieSound); }
    public void playBombBlast(Vector3 position) { PlayAt(position, bombBlastSound); }
    public void PlayBattleUpgrade() { PlayAt(Vector3.zero, battleUpgradeSound); }
    public void PlayClickReady() { PlayAt(Vector3.zero, clickReadySound); }
    public void PlayClickNotReady() { PlayAt(Vector3.zero, clickNotReadySound); }
}
