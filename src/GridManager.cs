/*
 * Singleton that spawns and tracks enemies for a level. InitGrid loads the per-round deployment
 * rows and the pre-spawned rows from the current level data. PrespawnMobs places the pre-spawned
 * rows below the anchor, and each SpawnCurrentRound call places the next deployment row at y 0 and
 * advances currentRound. Row entries are indexes into iconMobPrefabs, with BOSS_OCCUPY for cells a
 * boss covers. Spawned units go into enemyList, which removeEnemy and the query methods read;
 * stubs stay in stubMobList until SpawnOnStub replaces them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridManager : MonoBehaviour
{

    /// <summary>
    /// Written into a row for the extra cells a boss covers, so later passes skip them:
    /// SpawnCurrentRound tests for it directly, and PrespawnMobs skips it because a negative index
    /// yields a null prefab.
    /// </summary>
    private const int BOSS_OCCUPY = -2;

    public GameObject gridPrefab;
    public float gridDistanceFactor = 0.9f;
    public float mobScale = 0.8f;
    public const int COL = 6;
    public const int ROW = 9;
    public Transform borderAnchor;

    public GameObject[] iconMobPrefabs;
    public GameObject StubMob;
    public List<StubUnit> stubMobList;
    public List<BaseUnit> enemyList; 

    [HideInInspector]
    public GameObject enemies;

    /// <summary>
    /// Set by the first Awake; any later GridManager destroys its own GameObject, so only the first
    /// one owns the enemy container and lists.
    /// </summary>
    public static GridManager instance;

    public Transform gzpaneltran;

    [HideInInspector]
    public int currentRound;

    /// <summary>
    /// Indexed [round][column]; InitGrid takes totalRound from its row count, and boss placement
    /// overwrites entries in place.
    /// </summary>
    private List<List<int>> mobDeploy;

    private List<List<int>> preSpawnedMobs;

    public int gridColumn = 7;
    public int gridRow = 1;

    private int totalRound = 20;

    void Awake()
    {

        if (instance == null)
        {
            instance = this;
            enemyList = new List<BaseUnit>();
            stubMobList = new List<StubUnit>();
            enemies = new GameObject("enemies");
            enemies.transform.position = borderAnchor.position;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void InitGrid()
    {
        mobDeploy = TestGameManager.instance.currentLevelData.GetMobDeployFromOne();
        preSpawnedMobs = TestGameManager.instance.currentLevelData.GetPreSpawnMobs();
        currentRound = 0;
        totalRound = mobDeploy.Count;
    }

    public void RemoveStubMob(GameObject mob)
    {
        StubUnit stubMob = mob.GetComponent<StubUnit>();
        // An object that is not in the stub list is left undestroyed.
        if (stubMobList.Contains(stubMob))
        {
            stubMobList.Remove(stubMob);
            Destroy(mob);
        }
    }

    internal void removeEnemy(GameObject enemy)
    {
        BaseUnit unit = enemy.GetComponent<BaseUnit>();

        //抛出小方块
        if (unit is TreasureChestUnit)
        {
            
        }
        else
        {         
            // Integer division: energy 12 gives 2 particles and energy 4 gives none. The particles
            // fly toward gzpaneltran, and treasure chests emit none.
            int n = unit.energy / 5;
            if (n > 0 && GameContext.Instance.GetUserProfiles().curLevelIndex > 3)//前三关没有小方块
            {
                for (int a = 0; a < n; a++)
                {
                    TestGameManager.instance.CreateEnergyParticle(enemy.transform.position, gzpaneltran);
                }                
            }
        }

        // Only tracked units are destroyed, and TestGameManager.AutoCancel runs when the last one
        // leaves the list.
        if (enemyList.Contains(unit))
        {
            enemyList.Remove(unit);
            Destroy(enemy);
            if(enemyList.Count == 0)
            {
                TestGameManager.instance.AutoCancel();
            }

        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// deprecated
    /// </summary>
    public void SpawnNewRow()
    {
        int row = 0;

        //得到随机新的行排布
        bool[] bs = getNewRow();
        for (int i = 0; i < bs.Length; i++)
        {
            if (bs[i] == true)
            {
                //生成物体
                GameObject enemy = Instantiate(getRandomMobPrefab());
                enemy.name = "enemy" + row + "_" + i;
                enemy.transform.SetParent(enemies.transform);
                enemy.transform.localScale = enemy.transform.localScale * mobScale;

                enemyList.Add(enemy.GetComponent<BaseUnit>());

                enemy.transform.localPosition = new Vector3(i * gridDistanceFactor * TestGameManager.instance.globalMobScale, row * gridDistanceFactor * TestGameManager.instance.globalMobScale, 0);
            }
        }
    }


    public void SpawnCurrentRound()
    {
        // Calls after the last round return without spawning anything.
        if (currentRound >= mobDeploy.Count) return;

        GameContext context = GameContext.Instance;
        int curLevelIndex = context.GetUserProfiles().curGameLevelIndex;
        //deploy
        List<int> deploy = mobDeploy[currentRound];

        for (int i = 0; i < deploy.Count; i++)
        {
            if (deploy[i] == BOSS_OCCUPY) continue;
            //Ninja Sky 特殊处理，如果是宝箱，那么检查是否已领取
            if(deploy[i] == 15 && context.chestMgr.IsChestRedeemed(curLevelIndex)) continue;

            GameObject mob = getMobPrefabByIndex(deploy[i]);

            //立刻生成该mob
            if (mob == null)
            {
                //生成stub
                GameObject g_stub = Instantiate(StubMob);
                g_stub.transform.SetParent(enemies.transform);
                stubMobList.Add(g_stub.GetComponent<StubUnit>());
                g_stub.transform.localPosition = new Vector3(i * gridDistanceFactor * TestGameManager.instance.globalMobScale, 0, 0);
            }
            else
            {
                // A boss spawns only in columns 0 to 4. Before it spawns, the cell to its right
                // and, if a next row exists, the two cells in the next row are marked BOSS_OCCUPY.
                if (IsBossPrefab(mob))
                {
                    if (IsBossInstantiateLegal(i))
                    {
                        OnInstantiateBoss(currentRound, i);
                    }
                    else
                    {
                        continue;
                    }
                }


                //生成object
                GameObject enemy = Instantiate(mob);
                enemy.name = "enemy" + currentRound + "_" + i;
                enemy.transform.SetParent(enemies.transform);

                enemy.transform.localScale = enemy.transform.localScale * mobScale;

                enemyList.Add(enemy.GetComponent<BaseUnit>());

                // x is column × gridDistanceFactor × globalMobScale; with the default factor of
                // 0.9 and a scale of 1, column 3 sits at x 2.7 inside the enemies container.
                enemy.transform.localPosition = new Vector3(i * gridDistanceFactor * TestGameManager.instance.globalMobScale, 0, 0);

                if (IsBossPrefab(mob))
                {
                    // Shifts the boss half a cell on both axes so it is centred on the 2x2 block
                    // it covers.
                    float offsetX = gridDistanceFactor * TestGameManager.instance.globalMobScale / 2f;
                    float offsetY = gridDistanceFactor * TestGameManager.instance.globalMobScale / 2f;
                    enemy.transform.localPosition += new Vector3(offsetX, offsetY);
                }

                HitEffectManager.instance.PlayMobSpawn(enemy.transform.position);
                GameContext.Instance.UpdateMobEnterTips(deploy[i]);
            }


        }

        // When MobTipsFlag is 0 or more after spawning, the new-enemy window opens once for it and
        // the flag goes back to -1.
        if (context.MobTipsFlag >= 0)
        {
            NewEnemyTipsCtr.Instance.OpenNewEnemyWindow(context.MobTipsFlag); 
            context.MobTipsFlag = -1;
        }    

        currentRound++;
    }

    //生成stub指定的内容
    public BaseUnit SpawnOnStub(StubUnit stub, GameObject unitPrefab)
    {
        // Spawns at the stub's world position rather than at a grid-derived local position, then
        // removes and destroys the stub if it is tracked.
        GameObject enemy = Instantiate(unitPrefab);
        enemy.name = "enemy_" + stub.name;
        enemy.transform.SetParent(enemies.transform);
        enemy.transform.localScale = enemy.transform.localScale * mobScale;
        enemy.transform.position = stub.transform.position;
        enemyList.Add(enemy.GetComponent<BaseUnit>());

        HitEffectManager.instance.PlayMobSpawn(enemy.transform.position);

        if (stubMobList.Contains(stub))
        {
            stubMobList.Remove(stub);
            Destroy(stub.gameObject);
        }

        return enemy.GetComponent<BaseUnit>();

    }

    //初始化预生成怪物组
    public void PrespawnMobs()
    {
        for (int rows = 0; rows < preSpawnedMobs.Count; rows++)
        {

            List<int> deploy = preSpawnedMobs[rows];
            for (int i = 0; i < deploy.Count; i++)
            {
                GameObject mob = getMobPrefabByIndex(deploy[i]);
                // Unlike SpawnCurrentRound, a null prefab here leaves the slot empty, and
                // BOSS_OCCUPY cells land here too.
                if (mob == null) continue;
                if (IsBossPrefab(mob))
                {
                    if (IsBossInstantiateLegal(i))
                    {
                        OnPreSpawnBoss(rows, i);
                    }
                    else
                    {
                        continue;
                    }
                }


                GameObject enemy = Instantiate(mob);
                enemy.name = "enemy" + rows + "_" + i;
                enemy.transform.SetParent(enemies.transform);
                enemy.transform.localScale = enemy.transform.localScale * mobScale;
                //                预先生成的怪值
                enemyList.Add(enemy.GetComponent<BaseUnit>());
                //计算怪物在屏幕的位置
                int shrink = (preSpawnedMobs.Count - rows);
                float y = -shrink * gridDistanceFactor * TestGameManager.instance.globalMobScale;
                enemy.transform.localPosition = new Vector3(i * gridDistanceFactor * TestGameManager.instance.globalMobScale, y, 0);

                if (IsBossPrefab(mob))
                {
                    float offsetX = gridDistanceFactor * TestGameManager.instance.globalMobScale / 2f;
                    float offsetY = gridDistanceFactor * TestGameManager.instance.globalMobScale / 2f;
                    enemy.transform.localPosition += new Vector3(offsetX, offsetY);
                }

                HitEffectManager.instance.PlayMobSpawn(enemy.transform.position);
                GameContext.Instance.UpdateMobEnterTips(deploy[i]);
                BaseUnit unit = enemy.GetComponent<BaseUnit>();
                if (unit != null)
                {
                    // Pre-spawned units that already meet their attack condition show their
                    // warning straight away.
                    if (unit.PreCheckAttackCondition())
                    {
                        unit.ShowAttackWarning();
                    }
                }
            }
        }

        GameContext context = GameContext.Instance;

        if (context.MobTipsFlag >= 0)
        {
            NewEnemyTipsCtr.Instance.OpenNewEnemyWindow(context.MobTipsFlag);
            context.MobTipsFlag = -1;
        }
    }

    private GameObject getRandomMobPrefab()
    {
        return iconMobPrefabs[Random.Range(0, iconMobPrefabs.Length)];
    }

    private GameObject getMobPrefabByIndex(int index)
    {
        if (index < 0) return null;
        if (index < iconMobPrefabs.Length)
        {
            return iconMobPrefabs[index];
        }
        else
        {
            Debug.LogError("Mob Deploy index illegal");
            return null;
        }

    }

    private bool[] getNewRow()
    {
        // Used only by SpawnNewRow; each of the gridColumn slots gets its own random bool.
        bool[] result = new bool[gridColumn];
        for (int i = 0; i < gridColumn; i++)
        {
            result[i] = AlneLinUtils.RandomBool();
        }
        return result;
    }

    private bool IsBossPrefab(GameObject go)
    {
        BaseBossUnit boss = go.GetComponent<BaseBossUnit>();
        if(boss != null)
        {
            return true;
        }
        return false;
    }

    private bool IsBossInstantiateLegal(int x)
    {
        return x < 5;
    }

    private void OnInstantiateBoss(int row, int col)
    {
        mobDeploy[row][col + 1] = BOSS_OCCUPY;
        // Without a next row, only the right-hand cell is marked, so a boss in the last row
        // reserves two cells.
        if(row+1 >= mobDeploy.Count) return;
        mobDeploy[row + 1][col] = BOSS_OCCUPY;
        mobDeploy[row + 1][col + 1] = BOSS_OCCUPY;
    }

    private void OnPreSpawnBoss(int row, int col)
    {
        preSpawnedMobs[row][col + 1] = BOSS_OCCUPY;
        if (row + 1 >= preSpawnedMobs.Count) return;
        preSpawnedMobs[row + 1][col] = BOSS_OCCUPY;
        preSpawnedMobs[row + 1][col + 1] = BOSS_OCCUPY;
    }

    /// <summary>
    /// Bricks don't count as targets, so this returns true when the list is empty or holds only
    /// BrickUnit instances.
    /// </summary>
    public bool IsNoTargetEnemyInScene()
    {
        if(enemyList.Count == 0)
        {
            return true;
        }
        foreach(BaseUnit mob in enemyList)
        {
            if(!(mob is BrickUnit))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when there are more than 20 enemies, or more than 5 and any one of them has a world y
    /// at or below -1.
    /// </summary>
    public bool IsMobClose()
    {
        int mobCount = enemyList.Count;
        if(mobCount > 20)
        {
            return true;
        }

        foreach(BaseUnit mob in enemyList)
        {
            if(mob.transform.position.y <= -1f && mobCount > 5)
            {
                return true;
            }
        }
        return false;
    }
}
