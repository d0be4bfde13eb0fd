/*
 * Runs each round's volley. It holds the normal and super bullet lists of the chosen BulletSkill
 * and fires the current list from the hero, one bullet every 0.15 s. Each Bullet's triggers call
 * OnBulletOut, which saves where the first bullet left, resets the bullet and counts it. Once the
 * count equals the number fired, OnBulletOut raises OnUpgradeBulletAmount and starts the next
 * round. Awake needs curSkill set, either in the inspector or through GameContext.
 * cancelAliveBullets stops the volley and resets every bullet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SolbeLor;
public class BulletsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake. Later instances only log an error and leave it unchanged.
    /// </summary>
    public static BulletsManager instance;

    public enum BulletType
    {
         normal , super
    }

    Vector2 currentForce = Vector2.zero;

    public BulletSkill curSkill;//这一行可以手动赋值用于调试 
    bool isShooting = false;
    /// <summary>
    /// Size of the volley being fired. It is set when shooting starts and cleared by
    /// AllBulletsRecycled once all bullets are back.
    /// </summary>
    int currentBulletTotal = 0;
    /// <summary>
    /// Bullets recycled in the current round, compared with currentBulletTotal to detect the end of
    /// the round.
    /// </summary>
    int totalDeactiveBullets = 0;
    public UpgradeDelegate OnUpgradeBulletAmount;
    BulletType curType;
    public bool IsChestTriggeredNextRound { get; set; }
    #region 界面属性
    public UnityEngine.UI.Button cancelBtn;
    #endregion

    List<Bullet> normalBullets;
    List<Bullet> superBullets;
    /// <summary>
    /// Refers to one of the two lists above and is picked by switchBulletType.
    /// </summary>
    List<Bullet> currentBullets;//当前子弹列表

    IEnumerator shootCoroutine;

    public int TotalDeactiveBullets{
        get { return totalDeactiveBullets; }
        set { totalDeactiveBullets = value; }
    }
    public bool IsShooting { get=>isShooting; set=>isShooting=value; }

    public bool NoneBulletsRecycled()
    {
        return totalDeactiveBullets == 0;
    }

    /// <summary>
    /// Has a side effect: a true result also clears currentBulletTotal. For example, with 5 fired
    /// and 5 recycled it returns true and sets the total to 0.
    /// </summary>
    public bool AllBulletsRecycled()
    {
        if (totalDeactiveBullets == currentBulletTotal)
        {
            currentBulletTotal = 0;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Because currentBullets only references the skill's list, a later SelectBulletSkill does not
    /// change it until this is called again.
    /// </summary>
    public void switchBulletType(BulletType type)
    {
        curType = type;
        switch (curType)
        {
            case BulletType.normal:
                currentBullets = normalBullets;
                break;
            case BulletType.super:
                currentBullets = superBullets;
                break;
        }
    }

    public void launchBullets(Vector2 force)
    {
        currentForce = force;// 这条语句决定弹射发出时力度不能实时修改，这是刻意设计的，否则可以在发射瞬间修改力度，比较抽象，也比较静止。
        // Stopping all coroutines first means a new launch aborts any volley still being fired on
        // this component.
        StopAllCoroutines();
        shootCoroutine = _launchBullets();
        StartCoroutine(shootCoroutine);

        cancelBtn.interactable = true;
    }

    IEnumerator _launchBullets()
    {
       
        IsShooting = true;
        // The count is captured before firing, so every bullet in the list must come back before
        // the round can end.
        currentBulletTotal = currentBullets.Count;
        for (int i = 0; i < currentBullets.Count; i++)
        {
            currentBullets[i].gameObject.SetActive(true);
            //确保每次都能从玩家的位置发射。小球的位置可能会变化。
            currentBullets[i].transform.position = HeroController.instance.transform.position;
            currentBullets[i].launchBall(currentForce);
            SoundManager.instance.PlayShootAt(HeroController.instance.transform.position);
            if (curType == BulletType.normal)
            {
                HeroController.instance.tryShoot();
            }else
            {
                HeroController.instance.tryGZ();
            }
            // The gap spaces out the shots, so a 10-bullet volley takes about 1.5 s to leave.
            yield return new WaitForSeconds(0.15f);
        }
        yield return null;
    }

    /// <summary>
    /// Plays the cancel effect only for bullets in flight, and returns every bullet to the hero.
    /// Only totalDeactiveBullets is zeroed; currentBulletTotal keeps its value until the next
    /// volley sets it again.
    /// </summary>
    public void cancelAliveBullets()
    {
        //停止发射的子弹发射线程
        if(shootCoroutine != null)
        {
            StopCoroutine(shootCoroutine);
        }
       
        //停止正在发射的子弹
        for (int i = 0; i < currentBullets.Count; i++)
        {
            Bullet ball = currentBullets[i];

            if (ball.IsLaunch)//如果已经发射则播撤销的特效
            {
                HitEffectManager.instance.PlayBulletCancelEffect(ball.transform.position, ball.cancelEffect);
            }   
            currentBullets[i].resetBall();
            //确保每次都能从玩家的位置发射。小球的位置可能会变化。
            currentBullets[i].transform.position = HeroController.instance.transform.position;
        }

        TotalDeactiveBullets = 0;
        cancelBtn.interactable = false;

    }

    public void SelectBulletSkill(BulletSkill skill)
    {
        // The previous skill's object is hidden, so curSkill must already be non-null.
        // switchBulletType has to follow for currentBullets to use the new lists.
        curSkill.gameObject.SetActive(false);
        curSkill = skill;
        normalBullets = curSkill.normalBullets;
        superBullets = curSkill.superBullets;
   
    }


    // Use this for initialization
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("more than one BulletsManager existed");
        }
        // The selected bullet from GameContext replaces the inspector value only when both
        // GameContext and its selection exist.
        if(GameContext.Instance != null)
        {
            if (GameContext.Instance.selectedBullet != null)
            {
                curSkill = GameContext.Instance.selectedBullet;
            }
        }
        // The skill is initialised before its lists are read, and the normal list is active from
        // the start.
        curSkill.InitSkill();
        normalBullets = curSkill.normalBullets;
        superBullets = curSkill.superBullets;
        switchBulletType(BulletType.normal);
        cancelBtn.interactable = false;

    }


    // Update is called once per frame
    void Update()
    {

    }

    internal void OnBulletOut(Bullet bullet)
    {
        //第一个出界子弹，保存out坐标
        if (NoneBulletsRecycled())
        {
            // The first bullet out in a round sets the saved position.
            TestGameManager.instance.saveOutPos(bullet.transform);
        }
        //运动中的子弹出界会导致，子弹出界又发射
        if (bullet.IsLaunch)
        {
            bullet.resetBall();
            //当前回合中失活的子弹增加
            totalDeactiveBullets++;
        }

        // For example, with 5 fired, the 5th recycled bullet makes the counts equal. The upgrade
        // callback then runs before startNextRound, and the recycled count returns to 0.
        if (AllBulletsRecycled())
        {
            //防止在最后的开始下一轮之前掉出界的子弹导致升级
            if(OnUpgradeBulletAmount != null)
            {
                OnUpgradeBulletAmount();
               
            }
            TestGameManager.instance.startNextRound();
            totalDeactiveBullets = 0;

        }
    }

    public void TEST_RedirectionBullets()
    {
        foreach(var bullet in currentBullets)
        {
            // Sets every current bullet moving right at 6 units per second with no vertical speed.
            bullet.BallRb2d.velocity = new Vector2(6, 0);
        }
    }
    public void PauseAllCurrentBullets()
    {
        // Pausing keeps no bullet state. The bullets are reset, and resuming starts a fresh round
        // instead.
        cancelAliveBullets();
    }
    public void ResumeAllCurrentBullets()
    {
        // A pending chest trigger uses up one resume: the flag is cleared and no round is started.
        if (IsChestTriggeredNextRound)
        {
            IsChestTriggeredNextRound = false;
            return;
        }
        TestGameManager.instance.startNextRound();
    }
}
