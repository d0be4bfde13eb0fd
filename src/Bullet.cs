/*
 * Drives one ball fired by the player. launchBall hands the Rigidbody2D to physics with a force,
 * and Update keeps the ball facing along its velocity and speeds it up over time. Brick collisions
 * apply damage and report through OnHit. Counters nudge the velocity when the ball keeps hitting
 * shielded bricks, keeps hitting bricks squarely, or slides flat along other colliders. Trigger
 * zones hand the ball to BulletsManager.OnBulletOut, which calls resetBall to stop and hide it.
 * Init must run before launch, because it fetches the Rigidbody2D and the skill used for ultra
 * damage.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bullet : MonoBehaviour
{
    
    public enum bulletType
    {
         normal, ultra
    }
    
    [Tooltip("这个prefab应该在poolmananger中有对应缓存")]
    public Transform hitEffect;
    [HideInInspector]
    public Vector2 launchForce;
    public bulletType type = bulletType.normal;
    public bool IsLaunch { get { return isLaunch; } }
    /// <summary>
    /// Invoked after every brick hit with the unit, the contact point and the centre-hit flag. It
    /// is called directly, so it must be assigned before the ball can touch a brick.
    /// </summary>
    public Action<BaseUnit, Vector3,bool> OnHit;
    public int damage = 0;
    BulletSkill bulletSkill;//If bullet type is not skill shoot, this variable will be null;

    float smooth = 80f;
    float BallSpeed = 600f;
    float launchTime;
    public Rigidbody2D BallRb2d;
    public ParticleEffectPlayer visualEffect;
    public ParticleEffectPlayer cancelEffect;
    bool isLaunch = false;

    Vector3 initPos;
    Quaternion initRot;
    /// <summary>
    /// Counts consecutive centre hits on bricks, and also flat hits on non-brick colliders; both
    /// paths share this one counter.
    /// </summary>
    int hitCounter = 0;
    /// <summary>
    /// Counts hits on bricks that carry the SHD buff. Off-centre hits do not reset it; it is
    /// cleared only when it passes 10.
    /// </summary>
    int shieldCount = 0;


    /// <summary>
    /// Number of speed boosts given since the last launch, capped at 2.
    /// </summary>
    int speedIncrease = 0;

    public void Init(BulletSkill bulletSkill)
    {
        BallRb2d = GetComponent<Rigidbody2D>();
        visualEffect = GetComponent<ParticleEffectPlayer>();
        this.bulletSkill = bulletSkill;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isLaunch)
        {
            AdjustBallRotation();

            // Every 4 seconds the velocity is multiplied by 1.5, at most twice per launch, so the
            // top speed is 1.5 × 1.5 = 2.25 times the launch speed. The timer restarts, so the
            // second boost comes 4 s after the first.
            if (Time.time - launchTime > 4 && speedIncrease < 2)
            {
                BallRb2d.velocity *= 1.5f;
                launchTime = Time.time;
                speedIncrease++;
                // The screen flicker is shown only while the profile's bulletCancel value is below
                // 3.
                if (GameContext.Instance.GetUserProfiles().bulletCancel < 3)
                {
                    BattleSceneUI.Instance.Flicker();
                }
            }
        }
    }

    public void launchBall(Vector2 force)
    {
        // Turning off kinematic lets physics move the ball. AddForce uses the default force mode,
        // so the speed gained scales with the force divided by the body's mass.
        BallRb2d.isKinematic = false;
        BallRb2d.AddForce(force);
        launchForce = force;
        isLaunch = true;
        launchTime = Time.time;
        // Reset so that each launch gets its own two boosts and a fresh timer.
        speedIncrease = 0;
    }

    /// <summary>
    /// 重置球运动相关的属性，使它看起来停止了运动
    /// </summary>
    public void resetBall()
    {
        //速度，运动状态，旋转，位置，隐藏。
        BallRb2d.isKinematic = true;
        // Kinematic mode plus zero velocity stops physics from moving the ball before it is
        // deactivated.
        BallRb2d.velocity = Vector2.zero;
        isLaunch = false;

        // The two resets run in this order, so the rotation taken from initRot is overwritten and
        // the ball always ends at zero rotation.
        resetInitPosRot();
        resetBallRotation();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 调整小球朝向
    /// </summary>
    void AdjustBallRotation()
    {
        // SignedAngle from up to the velocity gives the z rotation that points the sprite's up
        // axis along its travel. For example, a velocity of (1,1) gives -45, a clockwise turn.
        float rot_z = Vector2.SignedAngle(Vector2.up, BallRb2d.velocity);

        Quaternion q = Quaternion.Euler(0f, 0f, rot_z);
        transform.rotation = q;
    }
    /// <summary>
    /// 恢复物体revery方法调用时的旋转和位置。
    /// </summary>
    void resetInitPosRot()
    {
        transform.rotation = initRot;
        transform.position = initPos;
    }

    /// <summary>
    /// 重置小球的旋转为0
    /// </summary>
    void resetBallRotation()
    {
        transform.rotation = Quaternion.Euler(0f, 0f, 0f);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Vector2 hitPos = Vector2.zero;

        if (collision.gameObject.tag == "Brick")
        {
            // With no contact points, hitPos stays at the origin, and both the effect and the
            // damage use it.
            if (collision.contacts.Length != 0)
            {
                hitPos = collision.contacts[0].point;
            }
            // 计算子弹是否正击中砖块
            bool isHitCenter = false;
            
            // The brick must carry a BaseUnit and a BoxCollider2D, because both are used without
            // checks.
            BaseUnit baseUnit = collision.gameObject.GetComponent<BaseUnit>();
            float halfWidth=collision.gameObject.GetComponent<BoxCollider2D>().size.x/2;
            float brickY = collision.transform.position.y;
            float unitX=   collision.transform.position.x;
            float bulletX=   transform.position.x;
            float bulletY=  transform.position.y;
            // A centre hit means the bullet's x lies strictly inside the collider's width around
            // the brick and the bullet sits below the brick's centre. For example, a brick at x=2
            // with size.x=1 accepts a bullet x between 1.5 and 2.5.
            if (bulletX>unitX-halfWidth&&bulletX<unitX+ halfWidth&& bulletY  < brickY)
            {
              
                isHitCenter = true;
            }

         
            if (hitEffect != null)
            {
                HitEffectManager.instance.PlayHitEffect(hitPos, hitEffect);
            }

            // On the 11th shielded hit the ball gets a random vertical kick. The integer
            // Random.Range(-4, 4) returns -4 to 3, so velocity.y changes by anywhere from +4 to
            // -3, including zero.
            if (baseUnit.GetBuffMgr().IsBuffExist(BuffTemplate.BuffType.SHD))
            {
                shieldCount++;
            }
            if (shieldCount > 10)
            {
                BallRb2d.velocity += Vector2.down * UnityEngine.Random.Range(-4, 4);
                shieldCount = 0;
                BattleSceneUI.Instance.Flicker();
            }

            if (type == bulletType.ultra)//技能击中
            {
                // Skill hits pass the skill's name, so bulletSkill must have been set by Init for
                // ultra bullets.
                baseUnit.takeDamage(bulletSkill.skillName, damage, hitPos, isHitCenter);
            }
            else
            {
                baseUnit.takeDamage(damage, hitPos, isHitCenter);
            }
            OnHit(baseUnit, hitPos, isHitCenter);
           
            // Any off-centre brick hit breaks the streak. More than 10 centre hits in a row
            // trigger the same random vertical kick as the shield case.
            if (isHitCenter == false)
            {
                hitCounter = 0;
            }
            else
            {
                hitCounter++;
                if (hitCounter > 10)
                {
                    BallRb2d.velocity += Vector2.down * UnityEngine.Random.Range(-4, 4);
                    hitCounter = 0;
                    BattleSceneUI.Instance.Flicker();
                }
            }
        }
        else//toplane
        {
            // Only nearly horizontal movement, with |velocity.y| under 0.1, counts here. On the
            // 4th such hit, Random.Range(2, 4) yields 2 or 3, which is subtracted from velocity.y
            // to push the ball downward.
            if (Mathf.Abs(BallRb2d.velocity.y) < 0.1f)
            { 
                hitCounter++;
            }
            if(hitCounter > 3)
            {
                BallRb2d.velocity += Vector2.down * UnityEngine.Random.Range(2, 4);
                hitCounter = 0;
                
            }
        }
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        //上边界
        if (collision.gameObject.tag == "Finish")
        {
            //仅针对出界静止的子弹
            if (BallRb2d.velocity.y <= 0)
                BulletsManager.instance.OnBulletOut(this);
        }
        //下边界
        if (collision.gameObject.tag == "Bottom")
        { 
            // Reaching the bottom always hands the ball back, whatever its direction.
            BulletsManager.instance.OnBulletOut(this);
        }

        //魔法盾牌
        if (collision.gameObject.tag == "blackhole")
        {
            if (IsLaunch)
            {
               HitEffectManager.instance.PlayAbsorbEffect(transform.position);
                SoundManager.instance.PlayBlackholeShield(transform);
            }

            // OnBulletOut resets and counts only a ball that is still launched, so repeated
            // triggers from an already stopped ball add nothing to the round count.
            BulletsManager.instance.OnBulletOut(this);
            Debug.Log("击中魔法盾牌");
        }

    }
}
