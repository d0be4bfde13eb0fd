/*
 * Holds the hero's battle state: hit points shown in a text, energy passed on to the overload
 * button and grid gauges, and Spine animations for shooting. Awake publishes the instance for
 * other scripts. Start then takes hp from the selected hero when it is positive and fills the
 * remaining-use texts from the user profile. Damage is reported to the game manager's level
 * result, and reaching zero hands over to OnHeroDie.
 */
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
    [SpineAnimation]
    public string gzAnimation = "attack_gz";
    public AudioClip hurtSound;
    /// <summary>
    /// 过载和法术按钮上的剩余次数
    /// </summary>
    public Text gzUseLeftText;
    public Text spellUseLeftText;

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
        SetGZUseLeftText(GameContext.Instance.GetUserProfiles().guoZaiAmount);
        SetSpellUseLeftText(GameContext.Instance.GetUserProfiles().skillAmount);
    }

    public void takeDamage(int damage, Transform from)
    {
        // A hero already at zero ignores further hits, so death is not reported again from here.
        if (hp <= 0)
        {
            return;
        }
        // Clamped at zero: hp 3 hit by 5 becomes 0, not -2, which keeps the hp == 0 check below
        // reliable.
        hp = Mathf.Max(0, hp - damage);
        hpText.text = hp.ToString();
        TestGameManager.instance.currentLevelResult.OnDamaged(damage);
        SoundManager.instance.PlayAt(transform.position, hurtSound);
        if (hp == 0)
        {
            TestGameManager.instance.OnHeroDie();
        }
    }

    public void GetHeal(int amount)
    {
        // 结算后到的回血（连击奖励）不算：星数已按结算时的血量保存和发奖
        if (TestGameManager.instance.IsGameOver)
        {
            return;
        }
        hp += amount;
        hpText.text = hp.ToString();
        HitEffectManager.instance.PlayHealNumber(amount);
    }

    /// <summary>
    /// 能量粒子飞到：能量攒满转成过载次数，能量格也跟着长
    /// </summary>
    public void GatherEnergy(int amount)
    {
        // The button gets the would-be total, energy + amount, against maxEnergy; the energy field
        // itself is not changed here.
        NewGuoZaiBtn.Instance.SetProgress(energy + amount, maxEnergy);
        foreach (GridAnimationCtr grid in FindObjectsOfType<GridAnimationCtr>())
        {
            // Each grid gauge gets a fraction: amount 2 with maxEnergy 10 adds 0.2.
            grid.AddEnergy(amount * 1f / maxEnergy);
        }
    }

    /// <summary>
    /// 每发射一个普通小球播放一次施法动画
    /// </summary>
    public void tryShoot()
    {
        // Plays the attack once on track 0 and queues a looping idle, so the hero returns to idle
        // after each shot.
        spine.AnimationState.SetAnimation(0, shootAnimation, false);
        spine.AnimationState.AddAnimation(0, idleAnimation, true, 0);
    }

    /// <summary>
    /// 每发射一个超级球播放一次过载动画
    /// </summary>
    public void tryGZ()
    {
        spine.AnimationState.SetAnimation(0, gzAnimation, false);
        spine.AnimationState.AddAnimation(0, idleAnimation, true, 0);
    }

    public void SetGZUseLeftText(int useLeft)
    {
        gzUseLeftText.text = useLeft.ToString();
    }

    public void SetSpellUseLeftText(int useLeft)
    {
        spellUseLeftText.text = useLeft.ToString();
    }
}
