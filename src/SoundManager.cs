using UnityEngine;

/// <summary>
/// 战斗音效
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public bool SoundOn = true;

    public void PlayAt(Vector3 position, AudioClip clip, bool loop = false) { throw new System.NotImplementedException("issue 9"); }
    public void PlayHit(BaseUnit unit) { throw new System.NotImplementedException("issue 9"); }
    public void PlayCrtHit(BaseUnit unit) { throw new System.NotImplementedException("issue 9"); }
    public void PlayShieldHit(BaseUnit unit) { throw new System.NotImplementedException("issue 9"); }
    public void PlayShootAt(Vector3 position) { throw new System.NotImplementedException("issue 9"); }
    public void PlayShootWall(Transform target) { throw new System.NotImplementedException("issue 9"); }
    public void PlayCrashWall(Transform target) { throw new System.NotImplementedException("issue 9"); }
    public void PlaySheepCrashWall(Transform target) { throw new System.NotImplementedException("issue 9"); }
    public void PlayBlackholeShield(Transform target) { throw new System.NotImplementedException("issue 9"); }
    public void PlaySheepDieAt(Vector3 position) { throw new System.NotImplementedException("issue 9"); }
    public void playBombBlast(Vector3 position) { throw new System.NotImplementedException("issue 9"); }
    public void PlayBattleUpgrade() { throw new System.NotImplementedException("issue 10"); }
    public void PlayClickReady() { throw new System.NotImplementedException("issue 10"); }
    public void PlayClickNotReady() { throw new System.NotImplementedException("issue 10"); }
}
