/*
 * Drives one enemy unit on the grid. Start finds the avatar, raises maxHp by the current level
 * index, creates a BuffMgr sized by MAX_BUFF_INSTANCE, fills the HP bar and plays idle. Each move
 * step slides the unit down over time and then shows or hides the attack warning, while attacks,
 * charges and sprints tween or push it further down. Hits pass shield (SHD) and sheep (TRA) buff
 * checks and a crit roll before lowering currenthp and calling die. Units leave through
 * GridManager.removeEnemy, either after the die animation or at once on the Finish trigger.
 */
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseUnit : MonoBehaviour
{
    public int EnemyID;
    public int currentDifficulty;
    public GameDifficultyType gameDifficultyType;

    [Space(15)]
    public int[] ATKArray;

    public int energy = 50;
    public int currenthp = 50;
    public int maxHp = 100;

    public float MoveSpeed = 0.02f;
    private int MoveFrame = 45;
    public float hpFactor = 1.25f;
    /// <summary>
    /// 最大buff数量
    /// </summary>
    public int MAX_BUFF_INSTANCE = 4;

    [Space(25)]
    public int damage;
    public bool immune;
    public ArmorType armorType;
    public HPBar hpbar;
    public float BuffChargeSpeed = 0.1f;
    public AudioClip dieSound;
    public AudioClip BuffChargeSound;
    protected BuffMgr buffMgr;
    [HideInInspector]
    public bool willDieAfterBuffExecute;

    #region 动画状态控制脚本
    public SpineAnimationController animationController;
    /// <summary>
    /// Written only by tryIdle, tryHit, tryArcaneHit, tryFireHit and tryDie. Walk and attack leave
    /// the previous state in place.
    /// </summary>
    protected UnitState curState;

    private GameObject avatar;
    private GameObject secondAvatar;
    private GameObject lightningBody;
    private GameObject warningView;
    private bool isChargeing;
    protected bool isDead;

    /// <summary>
    /// Negative, so speed * Time.deltaTime in executeWalk moves the unit downward; targety is the
    /// lowest y that walk aims for.
    /// </summary>
    private float speed = -1;
    private float targety;
    /// <summary>
    /// Multiplier for a random crit. 10 becomes 15, and because the cast truncates, 7 becomes 10.
    /// </summary>
    private float critFactor = 1.5f;
    /// <summary>
    /// Multiplier while TRA is held. Such hits always count as crits and skip the random roll.
    /// </summary>
    private float sheepDmgFactor = 2f;
    /// <summary>
    /// Local y at or below which CheckAttackCondition, PreCheckAttackCondition and IsReachEnd
    /// report true.
    /// </summary>
    protected float attackLineY = -6;
    #endregion



    public BuffMgr GetBuffMgr()
    {
        return buffMgr;
    }

    /// <summary>
    /// Must run before anything that touches animationController. The first child
    /// SpineAnimationController becomes the original avatar that revertAvatar restores.
    /// </summary>
    private void InitAvatar()
    {
        animationController = GetComponentInChildren<SpineAnimationController>();
        avatar = animationController.gameObject;
       
    }



    internal void HitByLightning(GameObject lightningGO)
    {
        if (!lightningBody)
        {
            // The lightning object is created once and reused; later hits show it again and
            // reposition it, and the coroutine hides it after 0.7 s.
            lightningBody = Instantiate(lightningGO);
        }
        lightningBody.SetActive(true);
        lightningBody.transform.SetParent(transform);
        // Placed at the current animation controller, which follows a swapped avatar.
        lightningBody.transform.position = animationController.transform.position;
        lightningBody.transform.localScale = Vector3.one;
        StartCoroutine(HideLightningBody());
    }

    IEnumerator HideLightningBody()
    {
        yield return new WaitForSeconds(0.7f);
        if (lightningBody)
        {
            lightningBody.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the replacement to the original avatar's position and parents it here. If it has no
    /// SpineAnimationController, the method stops after that: the original stays active and keeps
    /// control, but secondAvatar already points at the new object.
    /// </summary>
    internal void SetAvatar(GameObject change)
    {
        secondAvatar = change;
        change.transform.position = avatar.transform.position;
        change.transform.parent = transform;
        SpineAnimationController sac = change.GetComponent<SpineAnimationController>();
        if (sac == null)
        {
            Debug.LogError("no spine controller foound");
            return;
        }
        this.animationController = sac;
        avatar.SetActive(false);
    }

    /// <summary>
    /// Undoes SetAvatar: reactivates the original avatar, takes its controller back and destroys
    /// secondAvatar.
    /// </summary>
    internal void revertAvatar()
    {
        avatar.SetActive(true);
        animationController = avatar.GetComponent<SpineAnimationController>();
        Destroy(secondAvatar);
        
    }

    #region Buff相关

    /// <summary>
    /// Allows one buff per type. A buff whose type is already held is dropped here, as is any buff
    /// on a TreasureChestUnit and TRA on an ExplodeUnit. A buff that passes can still be refused by
    /// BuffMgr when every slot is full, and that result is ignored.
    /// </summary>
    public virtual void AddBuff(BuffEntity buf)
    {
        //如果有该BUFF则取消添加
        if (buffMgr.IsBuffExist(buf.type))
        {
            return;
        }
        if(this is TreasureChestUnit)
        {
            return;
        }
        if(this is ExplodeUnit && buf.type == BuffTemplate.BuffType.TRA)
        {
            return;
        }
        buffMgr.AddBuff(buf);
    }

    public void RemoveBuff(BuffEntity buff)
    {
        buffMgr.RemoveBuff(buff);
    }

    public void RemoveAllBuff()
    {
        buffMgr.RemoveAll();
    }

    /// <summary>
    /// Calls OnEffect of every held buff once, in slot order.
    /// </summary>
    public void ExecuteBuffs()
    {
        buffMgr.UpdateAll();
    }
    #endregion

    /// <summary>
    /// Example: maxHp 100, a GameContext hpFactor of 2.5 and level index 3 give 100 +
    /// RoundToInt(7.5) = 108, and currenthp starts full. It runs from Start, and the addition
    /// happens on each call.
    /// </summary>
    public virtual void Init()
    {
        maxHp += Mathf.RoundToInt( GameContext.Instance.hpFactor * GameContext.Instance.GetUserProfiles().curGameLevelIndex);
        currenthp = maxHp;
        buffMgr = new BuffMgr(this, MAX_BUFF_INSTANCE);
    }

    int InitEnemeyBaseHp(int PlayerAtk, int PlayerBallNum)
    {
        return PlayerAtk * PlayerBallNum;
    }

    GameDifficultyType GetDifficultyType()
    {
        return GameDifficultyType.Normal;
    }

    /// <summary>
    /// 获取当前关卡的难度值
    /// </summary>
    /// <returns>The current difficulty.</returns>
    private int GetCurrentDifficulty()
    {
        return 0;
    }

    /// <summary>
    /// The order matters: InitAvatar sets animationController, Init builds buffMgr and the final
    /// maxHp, initHpBar copies those values, and tryIdle needs the controller.
    /// </summary>
    protected void Start() {
        InitAvatar();
        Init();
        initHpBar();
        tryIdle();
    }


    /// <summary>
    /// Ignored once BuffCharge has started. Otherwise it plays walk, adds dust when the level speed
    /// is above 1, and starts one downward step.
    /// </summary>
    public virtual void moveForward()
    {
        if (isChargeing)
        {
            return;
        }
        tryWalk();

        if (GameContext.Instance.GetSelectedLevelData().speed > 1)
        {
            HitEffectManager.instance.PlayRunDustEffect(transform);
        }
        StartCoroutine(moveCoroutine());
    }

    /// <summary>
    /// Moves the unit down by distance over about 0.3 s. Each frame covers deltaTime / 0.3 of the
    /// whole step, and the last frame is clamped to what remains so the total is exact. Example:
    /// scale 1 and multiplier 1 give 0.9 units, about 0.05 per frame at 60 fps.
    /// </summary>
    IEnumerator moveCoroutine()
    {
        var distance = 0.9f * TestGameManager.instance.globalMobScale * TestGameManager.instance.mobSpeedMultiply;
        var stepDistance = distance;
        float time = 0.3F;
        float delta = 0;
        while (true)
        {
            delta = (Time.deltaTime / time) * stepDistance;
            if (distance < delta)
            {
                delta = distance;
                distance = 0;
                transform.position -= new Vector3(0, delta, 0);
                tryIdle();
                // The warning is decided only when a step ends, from the position just reached.
                if (PreCheckAttackCondition())
                {
                    ShowAttackWarning();
                }
                else
                {
                    HideAttackWarning();
                }
                yield break;
            }
            transform.position -= new Vector3(0, delta, 0);
            distance -= delta;
            yield return null;
        }
    }

    public virtual void ShowAttackWarning()
    {
        // The warning object is built on first use and only toggled afterwards.
        if(warningView == null)
        {
            warningView = BattleSceneUI.Instance.Warning(transform.position + Vector3.up * 0.3f, transform);
        }
        warningView.SetActive(true);
    }

    public virtual void HideAttackWarning()
    {
        if(warningView!=null)
        {
            warningView.SetActive(false);
        }
    }

    #region 战斗技能相关

    ///冲锋技能
    public void BuffCharge()
    {
        // Unlike moveForward, this starts a downward move with no end. isChargeing then blocks
        // further moveForward steps. BuffChargeSpeed is applied per frame, so the pace follows the
        // frame rate. The raised sorting order draws the unit above units left at the Mobs order.
        tryWalk();
        SoundManager.instance.PlayAt(transform.position, BuffChargeSound);
        this.animationController.GetComponent<MeshRenderer>().sortingOrder = (int)(SortingLayerIndex.Mobs + 2);
        StartCoroutine(_charge());
        isChargeing = true;
    }

    IEnumerator _charge()
    {
        while (true)
        {
            this.transform.position += new Vector3(0, -this.BuffChargeSpeed, 0);
            yield return null;
        }
    }
    /// <summary>
    /// 检查一下 这个目标是否进入英雄的攻击范围 （包括普通攻击 和 Buff攻击）
    /// </summary>
    public virtual bool CheckAttackCondition()
    {
        // Base rule: local y at or below attackLineY (-6 by default). Subclasses replace this with
        // a range test or a cooldown counter.
        if(transform.localPosition.y <= attackLineY)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 预警阶段 检查一下 这个目标是否即将进入英雄的攻击范围 （包括普通攻击 和 Buff攻击）
    /// </summary>
    public virtual bool PreCheckAttackCondition()
    {
        // Base version repeats CheckAttackCondition's test. moveCoroutine calls it after every
        // step to show or hide the warning.
        if (transform.localPosition.y <= attackLineY)
        {
            return true;
        }
        return false;
    }

    public virtual void Attack()
    {
        // Hides the HP bar, then tweens a 0.3 lift over 0.1 s followed by a drop to 3 below the
        // starting y over 1 s. Example: from y = -5 it goes to -4.7, then to -8.
        this.animationController.GetComponent<MeshRenderer>().sortingOrder = (int)(SortingLayerIndex.Mobs + 2);
        hpbar.gameObject.SetActive(false);

        var mySequence = DOTween.Sequence();
        float pullDis = transform.position.y + 0.3f;
        float attackDis = transform.position.y - 3;
        mySequence.Append(transform.DOMoveY(pullDis, 0.1f));
        mySequence.Append(transform.DOMoveY(attackDis, 1f));
    }

    public virtual void takeDamage(string skillname, int ballDamage, Vector2 hitPoint, bool isBlock)
    {
        // Vector2.zero is treated as no hit point and replaced with the unit's own position.
        if (hitPoint == Vector2.zero)
        {
            hitPoint = transform.position;
        }
        HitEffectManager.instance.PlayHitEffect(hitPoint);
        
        //防护buff
        if (buffMgr.IsBuffExist(BuffTemplate.BuffType.SHD))
        {
            SoundManager.instance.PlayShieldHit(this);
            return;
        }
        bool isCrt = false;
        
        if (buffMgr.IsBuffExist(BuffTemplate.BuffType.TRA))
        {
            ballDamage = (int)(ballDamage * sheepDmgFactor);
            isCrt = true;
            SoundManager.instance.PlayCrtHit(this);
        }
        else if (Random.Range(0.0f, 100.0f) < BattleUpgrade.Instance.currentCrtRate)
        {
            ballDamage = (int) (ballDamage*critFactor);
            isCrt = true;
            SoundManager.instance.PlayCrtHit(this);
        }
        else
        {
            SoundManager.instance.PlayHit(this);
        }
        currenthp -= ballDamage;
        if (isCrt)
        {
            HitEffectManager.instance.PlayDamgeNumber(transform, ballDamage, Color.red);
        }
        else if (skillname=="arcane")
        {
            tryArcaneHit();
            HitEffectManager.instance.PlayDamgeNumber(transform, ballDamage, new Color(0.539f,0.167f,0.882f));
        }
        else if (skillname == "fire")
        {
            tryFireHit();
            HitEffectManager.instance.PlayDamgeNumber(transform, ballDamage, new Color(1.0f, 0.843f, 0f));
        }
        else
        {
            tryHit();
            HitEffectManager.instance.PlayDamgeNumber(transform, ballDamage, new Color(0.117f, 0.564f, 1.0f));

        }
        // Combo rises on every hit that gets past the shield. hp is clamped at 0 before die, which
        // guards against running twice.
        TestGameManager.instance.CurrentCombo +=1;
        if (currenthp <= 0)
        {
            currenthp = 0;
            die();
        }
  
        updateHpBar();
    }


    /// <summary>
    /// Same shield, TRA and crit rules as the skill overload. The damage number uses
    /// PlayDamgeNumber's default colour, and the hit animation plays only if the unit survives.
    /// </summary>
    public virtual void takeDamage(int ballDamage, Vector2 hitPoint, bool isBlock)
    {
        if (hitPoint == Vector2.zero)
        {
            hitPoint = transform.position;
        }
        HitEffectManager.instance.PlayHitEffect(hitPoint);

        //防护buff
        if (buffMgr.IsBuffExist(BuffTemplate.BuffType.SHD))
        {
            SoundManager.instance.PlayShieldHit(this);
            return;
        }
        bool isCrt = false;

        if (buffMgr.IsBuffExist(BuffTemplate.BuffType.TRA))
        {
            ballDamage = (int)(ballDamage * sheepDmgFactor);
            isCrt = true;
            SoundManager.instance.PlayCrtHit(this);
        }
        else if (Random.Range(0.0f, 100.0f) < BattleUpgrade.Instance.currentCrtRate)
        {
            ballDamage = (int)(ballDamage * critFactor);
            isCrt = true;
            SoundManager.instance.PlayCrtHit(this);
        }
        else
        {
            SoundManager.instance.PlayHit(this);
        }
        currenthp -= ballDamage;
        if (isCrt)
        {
            HitEffectManager.instance.PlayDamgeNumber(transform, ballDamage, Color.red);
        }
        else
        {
            HitEffectManager.instance.PlayDamgeNumber(transform, ballDamage);
        }
        if (currenthp <= 0)
        {
            TestGameManager.instance.CurrentCombo +=1;
            currenthp = 0;
            die();
        }
        else
        {
            tryHit();
            TestGameManager.instance.CurrentCombo +=1;
        }
        updateHpBar();

    }
    /// <summary>
    /// Applies dmg after delay seconds through the three-argument takeDamage at the unit's
    /// position. Shield, TRA and crit are checked when the damage lands, not when it is scheduled.
    /// </summary>
    public void takeDelayDamage(int dmg, float delay)
    {
        StartCoroutine(DelayDamage(dmg, delay));
    }

    IEnumerator DelayDamage(int dmg, float delay)
    {
        yield return new WaitForSeconds(delay);
        takeDamage(dmg, transform.position, false);
    }

    /// <summary>
    /// Buff damage skips the shield, crit and combo. At zero hp it only sets
    /// willDieAfterBuffExecute instead of calling die.
    /// </summary>
    internal void takeBufDmg(int dmg,  Color color)
    {
        HitEffectManager.instance.PlayDamgeNumber(transform, dmg, color);
        currenthp -= dmg;
        tryHit();
        if (currenthp <= 0)
        {
            currenthp = 0;
            willDieAfterBuffExecute = true;
        }
        updateHpBar();
    }

    protected virtual void initHpBar()
    {
        // Needs an HPBar among the children and the values from Init, so it must run after Init.
        hpbar = GetComponentInChildren<HPBar>();
        hpbar.MaxValue = maxHp;
        hpbar.CurrentValue = currenthp;
    }

    public void updateHpBar()
    {
        hpbar.CurrentValue = currenthp;
    }
    #endregion

    public bool IsDead()
    {
        return isDead;
    }
    public virtual void die()
    {
        // isDead makes repeated calls, such as a killing hit plus the Bottom trigger, count one
        // kill. Removal waits for the die animation length plus 0.1 s, then runs _die by name.
        if (isDead)
        {
            return;
        }
        isDead = true;

        if (buffMgr.IsBuffExist(BuffTemplate.BuffType.TRA))
        {
            PlaySheepDieSound();
        }
        else
        {
            PlayDieSound();
        }
        hpbar.gameObject.SetActive(false);
        var delayTime = animationController.playDie();
        TestGameManager.instance.currentLevelResult.AddKill(1);
        Invoke("_die", delayTime + 0.1f);
    }


    public virtual void BottomDie()
    {
        // Removes the unit at once with the wall effect, without die's sound, kill count or
        // animation.
        HitEffectManager.instance.PlayHitWallMere(transform.position);
        GridManager.instance.removeEnemy(gameObject);
    }
    private void _die()
    {
        // TRA is checked again when the unit is removed, so the sheep effect shows only if the
        // buff is still held then.
        if (buffMgr.IsBuffExist(BuffTemplate.BuffType.TRA))
        {
            HitEffectManager.instance.PlaySheepDieEffect(transform.position);
        }
        else
        {
            HitEffectManager.instance.PlayMobDieEffect(transform.position);
        }
        GridManager.instance.removeEnemy(gameObject);
    }
    private void executeDie()
    {
        // Removes the unit once the current clip has finished.
        if (animationController.isCurAnimationFinished())
        {
            GridManager.instance.removeEnemy(gameObject);
        }
    }

    private void executeIdle()
    {
    }

    /// <summary>
    /// 冲刺
    /// </summary>
    internal void Sprint()
    {
        // Same motion as the base Attack: the HP bar is hidden, then a 0.3 lift over 0.1 s and a
        // 3-unit drop over 1 s.
        this.animationController.GetComponent<MeshRenderer>().sortingOrder = (int)(SortingLayerIndex.Mobs + 2);
        hpbar.gameObject.SetActive(false);

        var mySequence = DOTween.Sequence();
        float pullDis = transform.position.y + 0.3f;
        float attackDis = transform.position.y - 3;
        mySequence.Append(transform.DOMoveY(pullDis, 0.1f));
        mySequence.Append(transform.DOMoveY(attackDis, 1f));
    }

    internal virtual bool IsReachEnd()
    {
        // Same line test as the base CheckAttackCondition, but not replaced by the charge or
        // magician units. Boss units use attackY instead.
        if (transform.localPosition.y <= attackLineY)
        {
            return true;
        }
        return false;
    }

    public int Currenthp
    {
        get
        {
            return currenthp;
        }

        set
        {
            // The setter caps at maxHp but not at zero. The damage paths write currenthp directly
            // and bypass this cap.
            currenthp = value;
            if (currenthp > maxHp)
            {
                currenthp = maxHp;
            }
        }
    }

    public int MaxHp
    {
        get
        {
            return maxHp;
        }

        set
        {
            maxHp = value;
        }
    }

    private void executeWalk()
    {
        // Moves by speed * deltaTime on each call and switches to idle once the next y would pass
        // below targety.
        float walkDistance = speed * Time.deltaTime;
        float curY = transform.position.y + walkDistance;
        if (curY < targety)
        {
            curY = targety;
            transform.position += new Vector3(0, walkDistance, 0);
            tryIdle();
        }
        else
        {
            transform.position += new Vector3(0, walkDistance, 0);
        }

    }

    private void executeAttack()
    {
        // Returns to idle once the current clip finishes; executeHit does the same after a hit.
        if (animationController.isCurAnimationFinished())
        {
            tryIdle();
        }
    }

   

    private void executeHit()
    {
        if (animationController.isCurAnimationFinished())
        {
            tryIdle();
        }
    }

    #region animation
    //animation
    public enum ArmorType
    {
        fleash = 0,
        light = 1,
        heavy = 2
    }

    public virtual void tryIdle()
    { 
        // Both idle and the hit variants record curState before playing their clip.
        curState = UnitState.idle;
        animationController.playIdle();
        
    }
    public virtual void tryWalk()
    {
        animationController.playWalk();
    }
    public void tryAttack()
    {
        animationController.playAttack();
    } 
    public virtual void tryHit()
    {
        curState = UnitState.hit;
        animationController.playHit();
    }


    public virtual void tryArcaneHit()
    {
        curState = UnitState.hit;
        animationController.playArcaneHit();
    }


    public virtual void tryFireHit()
    {
        curState = UnitState.hit;
        animationController.playFireHit();
    }

    public void tryDie()
    {
        // Plays the die clip without the isDead guard, kill count or removal that die performs.
        curState = UnitState.die;
        animationController.playDie();
    }


    public void PlayDieSound()
    {
        SoundManager.instance.PlayAt(transform.position, dieSound);
    }

    public void PlaySheepDieSound()
    {
        SoundManager.instance.PlaySheepDieAt(transform.position);
    }

    #endregion
    //碰到底部将怪物移除
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Bottom kills the unit through die. The Finish check below is separate, so one collider
        // could trigger both.
        if (collision.gameObject.tag == "Bottom")
        {
            die();
        }

        // Finish hurts the hero by damage, or by 1 while TRA is held. BottomDie then removes the
        // unit and the camera shakes for 0.2.
        if (collision.gameObject.tag == "Finish")
        {
            if (buffMgr.IsBuffExist(BuffTemplate.BuffType.TRA))
            {
                HeroController.instance.takeDamage(1,transform);
                SoundManager.instance.PlaySheepCrashWall(transform);
            }
            else
            {
                SoundManager.instance.PlayCrashWall(transform);
                HeroController.instance.takeDamage(damage,transform);
            }    
            BottomDie();
            Camera.main.GetComponent<CameraShakeEffect>().Trigger(0.2f);
        }


    }




    public void ReturnEffectToPool(Transform effect, float delay)
    {
        // After delay seconds, reparents effect under the sfxPool pool's transform. The coroutine
        // runs on this unit, so destroying or deactivating the unit first stops the return.
        StartCoroutine(_ReturnEffect(effect, delay));
    }

    IEnumerator _ReturnEffect(Transform effect, float delay)
    {
        yield return new WaitForSeconds(delay);
        effect.parent = PoolManager.Pools["sfxPool"].transform;
    }

    /// <summary>
    /// 游戏难度越高，boss、怪物的hp 等属性越高 
    /// </summary>
    public enum GameDifficultyType
    {
        Normal = 0,
        Difficulty = 1,
    }
}
