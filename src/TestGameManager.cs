/*
 * Runs one battle. Start loads the selected level, builds the grid and spawns the first row.
 * Update turns a press-drag-release into a launch, or, in skill mode, turns a tap into a cast.
 * When the balls are back, startNextRound scores the combo, drops super mode and runs NextRound,
 * which applies buffs, kills, moves monsters and placeholders, spawns the next row and checks for
 * a win. Shared state is the mode object, the interactable, aiming and gameOver flags, and outPos;
 * other classes reach the manager through the static instance, which is set only in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 战斗流程：关卡开始、回合、发射与回收、胜负
/// </summary>
public class TestGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last TestGameManager to wake is the one StubUnit, TreasureChestCtr and
    /// others use.
    /// </summary>
    public static TestGameManager instance;

    /// <summary>
    /// Both factors scale a placeholder's step in StubUnit.moveForward: 0.9 × 1 × 1 = 0.9 units per
    /// round.
    /// </summary>
    public float globalMobScale = 1f;
    public float mobSpeedMultiply = 1f;

    /// <summary>
    /// 发射小球的力
    /// </summary>
    public float launchForce = 600f;
    /// <summary>
    /// 瞄准方向偏离竖直向上的最大角度
    /// </summary>
    public float maxAimAngle = 80f;
    public AimLine aimLine;
    /// <summary>
    /// 怪物死后飞向能量条的粒子（sfxPool 里的预制体）
    /// </summary>
    public Transform energyParticle;

    /// <summary>
    /// 连击条与连击评价
    /// </summary>
    public ComboCtrl comboCtrl;
    public ComboWidiget comboWidiget;

    /// <summary>
    /// 本轮发射的连击数，变化时刷新连击条
    /// </summary>
    public int CurrentCombo
    {
        get { return currentCombo; }
        set
        {
            currentCombo = value;
            // The setter always redraws, so assigning 0 hides both combo widgets.
            ShowCombo();
        }
    }

    public LevelData currentLevelData;
    public LevelResult currentLevelResult;

    /// <summary>
    /// Holds a NormalMode, SuperMode or SkillMode; only its type is tested, so each switch method
    /// builds a new one.
    /// </summary>
    object curMode = new NormalMode();
    int currentCombo;
    bool interactable;
    bool aiming;
    /// <summary>
    /// Last legal aim angle; the aim line is turned by the difference from it rather than set
    /// absolutely.
    /// </summary>
    float aimAngle;
    bool gameOver;
    /// <summary>
    /// Number of rounds in the level (entries in mobDeploy); CheckWin needs currentRound to reach
    /// it.
    /// </summary>
    int roundCount;
    /// <summary>
    /// Where the hero walks when NextRound starts; it begins at the hero's own position and is
    /// replaced by saveOutPos.
    /// </summary>
    Vector3 outPos;

    public object CurMode
    {
        get { return curMode; }
    }

    /// <summary>
    /// 胜负已定（复活后重新开打）
    /// </summary>
    public bool IsGameOver
    {
        get { return gameOver; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        currentLevelData = GameContext.Instance.GetSelectedLevelData();
        // The level data must be loaded first, since both the result and roundCount are derived
        // from it.
        currentLevelResult = new LevelResult(currentLevelData);
        roundCount = currentLevelData.mobDeploy.Count;
        outPos = HeroController.instance.transform.position;
        aimLine.hide();
        BulletsManager.instance.cancelBtn.onClick.AddListener(OnCancelClick);

        // The grid must exist before mobs are prespawned and the first row is shown.
        GridManager.instance.InitGrid();
        GridManager.instance.PrespawnMobs();
        GridManager.instance.SpawnCurrentRound();
        // 战斗中的教程（标有BattleTime的教程类）随战斗开始
        if (System.Attribute.IsDefined(TutorialManager.Instance.TutorialClass.GetType(), typeof(PRILENORBulletJam.BattleTimeAttributeAttribute)))
        {
            TutorialManager.Instance.InitBeforeStartTutorial();
        }
    }

    public void SetInteractable(bool interactable)
    {
        this.interactable = interactable;
        // Turning input off mid-drag also ends the aim, so the drag cannot launch once input
        // returns.
        if (!interactable && aiming)
        {
            aiming = false;
            aimLine.hide();
        }
    }

    void Update()
    {
        // No input while input is blocked, after the result, or while balls are in flight.
        if (!interactable || gameOver || BulletsManager.instance.IsShooting)
        {
            return;
        }
        // 法术模式：点一下战场，在那里施放法术
        if (curMode is SkillMode)
        {
            // IsPointerOverGameObject keeps taps on UI buttons from casting or from starting an
            // aim.
            if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
            {
                SkillMgr.instance.Cast(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            }
            // Skill mode never reaches the aiming code below.
            return;
        }
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            // An aim starts only with a fresh press that is off the UI.
            aiming = true;
        }
        if (!aiming)
        {
            return;
        }
        Vector2 dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - HeroController.instance.transform.position;
        // The angle is measured from straight up and is positive counter-clockwise: a cursor
        // up-left gives about +45, and up-right gives about -45.
        float angle = Vector2.SignedAngle(Vector2.up, dir);
        if (Input.GetMouseButton(0))
        {
            // With maxAimAngle 80, angles from -80 to 80 are legal; a cursor at 120 marks the
            // direction illegal but leaves the line at its last angle.
            if (Mathf.Abs(angle) <= maxAimAngle)
            {
                // setDirection gets the change in angle: moving from 10 to 25 degrees passes 15.
                aimLine.setDirection(angle - aimAngle);
                aimAngle = angle;
                aimLine.EnterLegalDir();
            }
            else
            {
                aimLine.ExitLegalDir();
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            aiming = false;
            // Release fires only if the last held frame was legal; otherwise the drag is dropped.
            if (aimLine.IsDirLegal)
            {
                aimLine.ExitLegalDir();
                // The combo restarts at 0 before launch, which hides the combo bar.
                CurrentCombo = 0;
                if (curMode is SuperMode)
                {
                    UseGZ();
                }
                // Uses the release-frame direction, normalized and then scaled: straight up gives
                // (0, 600).
                BulletsManager.instance.launchBullets(dir.normalized * launchForce);
            }
        }
    }

    /// <summary>
    /// 所有小球回收后：buff 生效、怪物前进或攻击、生成下一回合
    /// </summary>
    public void startNextRound()
    {
        // Clearing IsShooting first lets Update stop skipping input, once interactable allows it.
        BulletsManager.instance.IsShooting = false;
        BulletsManager.instance.cancelBtn.interactable = false;
        // The combo is scored before super mode is dropped below.
        FinishCombo();
        // 过载只管一轮
        if (curMode is SuperMode)
        {
            switchToNormalMode();
            NewGuoZaiBtn.Instance.CheckBlack();
        }
        StartCoroutine(NextRound());
    }

    void ShowCombo()
    {
        // A value of 0 hides both widgets; any other value shows both with the count.
        if (currentCombo == 0)
        {
            comboCtrl.Hide();
            comboWidiget.Hide();
            return;
        }
        comboCtrl.Show();
        comboCtrl.ComboChange(currentCombo);
        comboWidiget.Show();
        comboWidiget.ComboChange(currentCombo);
    }

    /// <summary>
    /// 一轮发射结束：连击评价，按连击数给战斗升级
    /// </summary>
    void FinishCombo()
    {
        comboWidiget.Finish();
        BattleUpgrade.Instance.OnComboComplete(currentCombo);
    }

    /// <summary>
    /// 过载发射一次，用掉一次次数
    /// </summary>
    void UseGZ()
    {
        UserProfiles profiles = GameContext.Instance.GetUserProfiles();
        profiles.guoZaiAmount--;
        HeroController.instance.SetGZUseLeftText(profiles.guoZaiAmount);
        GameContext.Instance.SaveUserProfiles();
    }

    IEnumerator NextRound()
    {
        // 英雄走到第一个回来的小球那里
        HeroController.instance.GetComponent<Hero>().MoveToPosition(outPos);
        // The loops iterate over a copy, so they still work if enemyList changes while units die
        // or move.
        List<BaseUnit> units = new List<BaseUnit>(GridManager.instance.enemyList);
        // There are three passes: every unit's buffs run, then the units that buffs doomed die,
        // then the survivors act. This way no unit acts before a buff kill has been settled.
        foreach (BaseUnit unit in units)
        {
            unit.ExecuteBuffs();
        }
        foreach (BaseUnit unit in units)
        {
            if (unit.willDieAfterBuffExecute)
            {
                unit.die();
            }
        }
        foreach (BaseUnit unit in units)
        {
            // For Unity objects, == null is also true once the object has been destroyed during
            // the death pass.
            if (unit == null || unit.IsDead())
            {
                continue;
            }
            // Each unit does exactly one thing: it sprints at the end, otherwise attacks if it
            // can, otherwise steps forward.
            if (unit.IsReachEnd())
            {
                unit.Sprint();
            }
            else if (unit.CheckAttackCondition())
            {
                unit.Attack();
            }
            else
            {
                unit.moveForward();
            }
        }
        // Iterates over a copy because RemoveStubMob may change stubMobList during the loop.
        foreach (StubUnit stub in new List<StubUnit>(GridManager.instance.stubMobList))
        {
            if (stub.moveForward())
            {
                GridManager.instance.RemoveStubMob(stub.gameObject);
            }
        }
        // 等怪物走完一步再出新的一行
        yield return new WaitForSeconds(0.35f);
        GridManager.instance.SpawnCurrentRound();
        // The win check runs after the new row spawns, so it sees that row's monsters.
        CheckWin();
    }

    void CheckWin()
    {
        // 最后一回合之后只剩砖块（打不死）也算赢
        if (!gameOver && GridManager.instance.IsNoTargetEnemyInScene() && GridManager.instance.currentRound >= roundCount)
        {
            // gameOver is set first, so later calls to this method and to OnHeroDie do nothing.
            gameOver = true;
            currentLevelResult.IsWin = true;
            // 奖励按保存前的最好星数算，再保存本关结算
            currentLevelResult.SetFinalReward();
            GameContext.Instance.SaveLevelResult(currentLevelResult);
            // Pane ID 1 is the win pane and 0 is the lose pane.
            OpenResultPane(1);
        }
    }

    /// <summary>
    /// 英雄血量为 0：失败流程
    /// </summary>
    public void OnHeroDie()
    {
        // Ignored once the battle is decided, for example a death after winning.
        if (gameOver)
        {
            return;
        }
        gameOver = true;
        currentLevelResult.IsWin = false;
        // Balls still in flight are recalled before the lose pane opens.
        BulletsManager.instance.cancelAliveBullets();
        OpenResultPane(0);
    }

    void OpenResultPane(int panelID)
    {
        // Every pane in the scene with a matching ID is opened, not just the first.
        foreach (WinLosePaneCallBack pane in GameUITool.FindObjectsInScene<WinLosePaneCallBack>())
        {
            if (pane.PanelID == panelID)
            {
                pane.Open(currentLevelResult);
            }
        }
    }

    public void saveOutPos(Transform ball)
    {
        // outPos keeps only the last position passed in before NextRound reads it.
        outPos = ball.position;
    }

    /// <summary>
    /// 撤回按钮：收回场上的小球，直接进入下一回合
    /// </summary>
    void OnCancelClick()
    {
        // The cancel count is raised in the profile, but nothing is saved here.
        GameContext.Instance.GetUserProfiles().bulletCancel++;
        BulletsManager.instance.cancelAliveBullets();
        startNextRound();
    }

    /// <summary>
    /// 最后一个怪物被移除：还在飞的小球收回，进入下一回合（或胜利）
    /// </summary>
    public void AutoCancel()
    {
        // If balls are flying, the round is cut short; otherwise the round is already over and
        // only the win check remains.
        if (BulletsManager.instance.IsShooting)
        {
            BulletsManager.instance.cancelAliveBullets();
            startNextRound();
        }
        else
        {
            CheckWin();
        }
    }

    public void CreateEnergyParticle(Vector3 from, Transform to)
    {
        // Spawned from the pool named sfxPool, then given its start point and target.
        Transform particle = PoolManager.Pools["sfxPool"].Spawn(energyParticle);
        particle.GetComponent<EnergyParticle>().Init(from, to);
    }

    public void switchToNormalMode()
    {
        curMode = new NormalMode();
        BulletsManager.instance.switchBulletType(BulletsManager.BulletType.normal);
    }

    /// <summary>
    /// 过载：下一轮发射超级球
    /// </summary>
    public void switchToSuperMode()
    {
        curMode = new SuperMode();
        BulletsManager.instance.switchBulletType(BulletsManager.BulletType.super);
    }

    public void switchToSkillMode(int skillIndex)
    {
        curMode = new SkillMode(skillIndex);
        // Skill mode keeps normal balls; while it is active, Update casts instead of aiming.
        BulletsManager.instance.switchBulletType(BulletsManager.BulletType.normal);
    }

    /// <summary>
    /// 钻石复活要 10 钻石
    /// </summary>
    public bool IsDaimondEnoughToRevive()
    {
        // Exactly 10 diamonds is enough.
        return GameContext.Instance.GetUserProfiles().Diamond >= 10;
    }

    /// <summary>
    /// 钻石复活（钻石由复活面板扣除）：满血
    /// </summary>
    public void ConfirmRevive()
    {
        Revive(100);
    }

    /// <summary>
    /// 复活：英雄恢复满血的 percent%，战斗继续
    /// </summary>
    public void Revive(int percent)
    {
        HeroController hero = HeroController.instance;
        // Uses integer math: 250 hp at 30% gives 7500 / 100 = 75, and 2 hp at 10% gives 0, which
        // is raised to 1.
        hero.hp = Mathf.Max(1, GameContext.Instance.selectedHeroHp * percent / 100);
        hero.hpText.text = hero.hp.ToString();
        // Clears gameOver and restores input, so a later death can run OnHeroDie again.
        gameOver = false;
        GameStateViewer.Instance.gameState = GameState.Gaming;
        SetInteractable(true);
    }
}
