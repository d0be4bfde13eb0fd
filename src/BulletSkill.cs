/*
 * Builds and tunes the pooled bullets for a character's skill and handles their hits. InitSkill
 * creates equal-sized pools of normal and super bullets, applies patches, and sets the energy cost
 * and use counts. Setting Magazine later only grows the pools. Each bullet is bound to this skill
 * and routes its hits to OnNormalHit or OnSuperHit. These scan a circle around the hit point and
 * may buff every other live, non-boss, unshielded unit inside it, with a chance of EffectRate out
 * of 100.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// BulletSkill
/// - 用于装配BulletPrefab, 过载prefab上的damage，监听impact,
/// </summary>

public class BulletSkill : SimpleSkill
{


    public GameObject bulletsPrefab;
    public GameObject superBulletPrefab;



    /// <summary>
    /// Template for the BuffEntity that each successful TriggerEffect roll adds.
    /// </summary>
    public BuffTemplate buff;


    [HideInInspector]
    public List<Bullet> normalBullets;
    [HideInInspector]
    public List<Bullet> superBullets;
    [HideInInspector]
    public List<Bullet> currentBullets;

    // 弹夹容量
    private int magazine;
    // 触发子弹buff效果的概率
    private int effectRate;
    // 触发技能效果的相应半径
    private float effectRange = 1;
	

    public void InitSkill()
    {
        EnergyCost = defaultEnergyCost;
        useLimit  = GameContext.Instance.GetUserProfiles().guoZaiAmount;
        // The pools are built at the current Magazine size before PatchAll, so a patch that sets
        // Magazine grows them through the resize methods. Magazine cannot be set before this
        // point, because the setter reads lists that do not exist yet.
        InitNormalBulletList(Magazine);
        InitSuperBulletList(Magazine);
        PatchAll();
        // Set after PatchAll, so useLeft starts from the limit as it stands after patching.
        useLeft = useLimit;
        // Assigned last, so it replaces any EffectRange set during PatchAll.
        effectRange = .7f;
    }

    /// <summary>
    /// 初始化单体攻击子弹列表
    /// </summary>
    /// <param name="length"></param>
    private void InitNormalBulletList(int length)
    {
        normalBullets = new List<Bullet>();
        for (int i = 0; i < length; i++)
        {
            Bullet bullet = GameObject.Instantiate(bulletsPrefab).GetComponent<Bullet>();
            bullet.Init(this); // Adapter
            bullet.OnHit = OnNormalHit; // Register Handler
            bullet.type = Bullet.bulletType.normal;
            // Override 
            bullet.damage = Damage;
            // Pooled bullets start inactive until fired.
            bullet.gameObject.SetActive(false);
            normalBullets.Add(bullet);
        }
    }
    /// <summary>
    /// 重设子弹夹容量
    /// </summary>
    /// <param name="length"></param>
    public void ResizeBulletList(int length)
    {
        // Only grows the pool. A length at or below the current count leaves it as is; going from
        // 8 to 6 keeps all 8 bullets.
        int increasement = length - normalBullets.Count;
        if (increasement <= 0)
            return;

        for (int i = 0; i < increasement; i++)
        {
            var bullet = GameObject.Instantiate(bulletsPrefab).GetComponent<Bullet>();
            bullet.Init(this); // Adapter
            bullet.OnHit = OnNormalHit; // Register Handler
            bullet.type = Bullet.bulletType.normal;
            // Override
            if (normalBullets != null && normalBullets.Count > 0 && normalBullets[0] != null)
            {
                // New bullets copy the first pooled bullet's damage, so they match any change made
                // after creation. An empty pool falls back to the skill's Damage.
                bullet.damage = normalBullets[0].damage;
            }
            else
            {
                bullet.damage = this.Damage;
            }
            bullet.gameObject.SetActive(false);
            normalBullets.Add(bullet);

        }
    }
    /// <summary>
    /// 初始化群体攻击子弹列表
    /// </summary>
    /// <param name="length"></param>
    public void InitSuperBulletList(int length)
    {
        superBullets = new List<Bullet>();
        for (int i = 0; i < length; i++)
        {
            var bullet = GameObject.Instantiate(superBulletPrefab).GetComponent<Bullet>();
            bullet.Init(this);
            bullet.OnHit = OnSuperHit;
            bullet.type = Bullet.bulletType.ultra;
            // Super bullets start at double the normal damage: Damage 4 gives 8.
            bullet.damage = Damage * 2;
            superBullets.Add(bullet);
            bullet.gameObject.SetActive(false);
        }
    }

    private void UpdateSuperBulletDamage()
    {
        // Sets every super bullet to the prefab's damage times the normal pool size: prefab damage
        // 4 and 6 bullets give 24 each.
        int bulletDamge = bulletsPrefab.GetComponent<Bullet>().damage;
        int damage = bulletDamge * normalBullets.Count;
        for (int i = 0; i < superBullets.Count; i++)
        {
            superBullets[i].damage = damage;
        }
    }
    /// <summary>
    /// 重设群体攻击子弹夹容量
    /// </summary>
    /// <param name="length"></param>
    public void ResizeSuperBulletList(int length)
    {
        int increasement = length - superBullets.Count;
        if (increasement <= 0)
            return;

        for (int i = 0; i < increasement; i++)
        {
            var bullet = GameObject.Instantiate(superBulletPrefab).GetComponent<Bullet>();
            bullet.Init(this); // Adapter
            bullet.OnHit = OnSuperHit; // Register Handler
            bullet.type = Bullet.bulletType.ultra;
            // override
            if (superBullets != null && superBullets.Count > 0 && superBullets[0] != null)
            {
                // Same copy-or-default rule as the normal pool, with double Damage as the
                // fallback.
                bullet.damage = superBullets[0].damage;
            }
            else
            {
                bullet.damage = this.Damage * 2;
            }
            superBullets.Add(bullet);
            bullet.gameObject.SetActive(false);
        }
    }


    #region Properties
    public int Magazine
    {
        get { return magazine; }
        // Resizing both pools keeps them the same size. Lowering the value changes the field but
        // removes no bullets.
        set
        {
            magazine = value;
            ResizeBulletList(magazine);
            ResizeSuperBulletList(magazine);
        }
    }
    public int EffectRate
    {
        get
        { return effectRate; }
        set { effectRate = value; }
    }
    public float EffectRange
    {
        get
        { return effectRange; }
        set { effectRange = value; }
    }

    #endregion

    public void OnNormalHit(BaseUnit target, Vector3 hitPoint, bool isBlock)
    {

        // After InitSkill the radius is 0.7 world units. The directly hit target is excluded, so
        // the splash only buffs its neighbours.
        var results = Physics2D.OverlapCircleAll(hitPoint, EffectRange);

        foreach (var collider in results)
        {
            var unit = collider.GetComponent<BaseUnit>();

            if (unit != null &&
                 unit != target &&
                 !unit.IsDead() && !(unit is BaseBossUnit) && // It's not a boss
                 !unit.GetBuffMgr().IsBuffExist(BuffTemplate.BuffType.SHD) // It doesn't have a shield buff
                 )
            {
                // hit this object and trigger effect
                TriggerEffect(unit);
            }
        }
    }


    public void OnSuperHit(BaseUnit target, Vector3 hitPoint, bool isBlock)
    {

        // Super hits scan 1.5 times the radius, which is 1.05 with the default 0.7.
        var results = Physics2D.OverlapCircleAll(hitPoint, EffectRange * 1.5f);

        foreach (var collider in results)
        {
            var unit = collider.GetComponent<BaseUnit>();

            if (unit != null &&
                 unit != target &&
                 !unit.IsDead() && !(unit is BaseBossUnit) && // It's not a boss
                 !unit.GetBuffMgr().IsBuffExist(BuffTemplate.BuffType.SHD) // It doesn't have a shield buff
                 )
            {
                // hit this object and trigger effect
                TriggerEffect(unit);
            }
        }
    }



    public void TriggerEffect(BaseUnit tgt)
    {
        // Random.Range(0, 100) yields 0..99, so a rate of 5 passes on 5 of 100 values and a rate
        // of 0 never.
        if (Random.Range(0, 100) < EffectRate) {
                        // Each success hands a new BuffEntity built from the same template to
                        // AddBuff.
                        BuffEntity buffEntity = new BuffEntity (buff);
                        tgt.AddBuff (buffEntity);
                }
    }

}
