using UnityEngine;

/// <summary>
/// 怪物的骨骼动画
/// </summary>
public class SpineAnimationController : MonoBehaviour
{
    public void playIdle() { throw new System.NotImplementedException("issue 9"); }
    public void playWalk() { throw new System.NotImplementedException("issue 9"); }
    public void playAttack() { throw new System.NotImplementedException("issue 9"); }
    public void playHit() { throw new System.NotImplementedException("issue 9"); }
    public void playFireHit() { throw new System.NotImplementedException("issue 9"); }
    public void playArcaneHit() { throw new System.NotImplementedException("issue 9"); }
    public float playDie() { throw new System.NotImplementedException("issue 9"); }
    public bool isCurAnimationFinished() { throw new System.NotImplementedException("issue 9"); }
}
