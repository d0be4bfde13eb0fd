using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 英雄：血量、能量、发射
/// </summary>
public class HeroController : MonoBehaviour
{
    public static HeroController instance;

    public int hp;
    public int energy;
    public int maxEnergy;

    /// <summary>
    /// 血量显示
    /// </summary>
    public Text hpText;
    public SkeletonAnimation spine;
    [SpineAnimation]
    public string idleAnimation = "idle";
    [SpineAnimation]
    public string shootAnimation = "attack";
    public AudioClip hurtSound;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (GameContext.Instance.selectedHeroHp > 0)
        {
            hp = GameContext.Instance.selectedHeroHp;
        }
        hpText.text = hp.ToString();
    }

    public void takeDamage(int damage, Transform from)
    {
        if (hp <= 0)
        {
            return;
        }
        hp = Mathf.Max(0, hp - damage);
        hpText.text = hp.ToString();
        TestGameManager.instance.currentLevelResult.OnDamaged(damage);
        SoundManager.instance.PlayAt(transform.position, hurtSound);
        if (hp == 0)
        {
            TestGameManager.instance.OnHeroDie();
        }
    }

    public void GetHeal(int amount) { throw new System.NotImplementedException("issue 10"); }
    public void GatherEnergy(int amount) { throw new System.NotImplementedException("issue 10"); }

    /// <summary>
    /// 每发射一个普通小球播放一次施法动画
    /// </summary>
    public void tryShoot()
    {
        spine.AnimationState.SetAnimation(0, shootAnimation, false);
        spine.AnimationState.AddAnimation(0, idleAnimation, true, 0);
    }

    public void tryGZ() { throw new System.NotImplementedException("issue 10"); }
    public void SetGZUseLeftText(int useLeft) { throw new System.NotImplementedException("issue 10"); }
    public void SetSpellUseLeftText(int useLeft) { throw new System.NotImplementedException("issue 10"); }
}
