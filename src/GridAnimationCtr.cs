/*
 * Owns a row of energy cells spawned from gridPrefab as children of this object. AddEnergy feeds
 * the newest cell until it fills. Full cells push themselves onto a stack through
 * AddReadyEnergyToGroove, and CostEnergy pops the most recently filled one, destroys it and drops
 * it from the list. Pressing A in Update adds 0.2 energy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 该部件负责实例化灰色能量条，与其动画
/// </summary>

public class GridAnimationCtr : MonoBehaviour {

    public bool IsSpell;
    [HideWhenFalse("IsSpell")]
    public SpellGameObjectsCtr SpellGameObjectsCtr;

    public GridAnimation gridPrefab;

    /// <summary>
    /// True when there are no cells, or when there are at most two and all are full; with three or
    /// more cells no new cell is made, so energy is ignored once the current cell is full.
    /// </summary>
    public bool NeedNextGrid
    {
        get
        {
            if (NoneAnimationInGroove) return true;
            if (gridAnimationsGroove.Count <= 2)
            {
                int n = 0;
                foreach (GridAnimation item in gridAnimationsGroove)
                {
                    if (!item.IsFull) { ++n; }
                }
                if (n == 0)return true;               
            }

            return false;
        }
    }

    private List<GridAnimation> gridAnimationsGroove;

    /// <summary>
    /// Last in, first out, so CostEnergy always consumes the cell that filled most recently.
    /// </summary>
    private Stack<GridAnimation> CanReleasedEnergy;
    private int completedEnergy;
    private int needAnewAnimationGroove;

    private GridAnimation currentGrowGray;

    public bool NoneAnimationInGroove
    {
        get
        {
            if (gridAnimationsGroove.Count == 0)
            {
                return true;
            }
            return false;
        }
    }

    public bool CanReleaseAEnergy
    {
        get
        {
            return CanReleasedEnergy.Count > 0;            
        }
    }

    private void Awake()
    {
        gridAnimationsGroove = new List<GridAnimation>();
        CanReleasedEnergy = new Stack<GridAnimation>();
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.A))
        {
            AddEnergy(0.2f);
        }
	}

    public void AddEnergy(float givenV)
    {
        if (NeedNextGrid)
        {
            Debug.Log("实例化出一个能量");
            GameObject GridGO = GameObject.Instantiate(gridPrefab.gameObject, transform);
            gridAnimationsGroove.Add(GridGO.GetComponent<GridAnimation>());
            currentGrowGray = GridGO.GetComponent<GridAnimation>();
        }
         
        // The spell effect is created only when energy actually went into a cell that was not yet
        // full.
        if (!currentGrowGray.IsFull)
        {
            currentGrowGray.GrowGrayValue(givenV);
            if (SpellGameObjectsCtr)
            {
                SpellGameObjectsCtr.CreatAddSpellEffect();
            }
        }
    }
    //消耗能量动画完成
    public void CostEnergy()
    {
        if (CanReleaseAEnergy)
        {
            Debug.Log("激活该技能");
            GridAnimation current = CanReleasedEnergy.Pop();
            GameObject.Destroy(current.gameObject);
            gridAnimationsGroove.Remove(current);
        }



    }
    public void AddReadyEnergyToGroove(GridAnimation gridAnimation)
    {
        CanReleasedEnergy.Push(gridAnimation);

    }

}
