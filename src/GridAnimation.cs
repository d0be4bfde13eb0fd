/*
 * Animates one energy cell. A gray slider eases toward an accumulated target each frame, and once
 * that target passes 1 the cell marks itself full, registers with the parent GridAnimationCtr as
 * releasable and tweens its energy slider up.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 该部件负责执行单次灰色能量块生长动画
/// </summary>
public class GridAnimation : MonoBehaviour {
    private GridAnimationCtr gridAnimationCtr;

    public Slider GrayGrow;

    public Slider EnergyGrow;

    private float growTime = 0.5f;

    /// <summary>
    /// Target for the gray slider; each frame Update moves GrayGrow.value part of the remaining
    /// gap, scaled by Time.deltaTime, so it approaches rather than jumps.
    /// </summary>
    private float nextGrayGrowV;

    private float nextEnergyGrowV;

    private bool isFull;

    public bool IsFull { get { return isFull; } }



    private void Awake()
    {
        gridAnimationCtr = GetComponentInParent<GridAnimationCtr>();
    }

    void Start() {
	}
	
	// Update is called once per frame
	void Update () {
        GrayGrow.value = Mathf.Lerp(GrayGrow.value, nextGrayGrowV, Time.deltaTime);
	}

    //初始化等级条运动
    public void InitAtStart()
    {
        GameUITool.SetActive(false, GrayGrow.gameObject, EnergyGrow.gameObject);
    }

    public void ReadyForAnimation()
    {
        GameUITool.SetActive(true, GrayGrow.gameObject, EnergyGrow.gameObject);
    }

    public void GrowGrayValue(float givenV)
    {
        nextGrayGrowV += givenV;
        // Because of the isFull guard, the cell registers with the controller and starts the
        // energy tween only once; later calls just raise the target.
        if (nextGrayGrowV > 1&&!isFull)
        {
            isFull = true;
            gridAnimationCtr.AddReadyEnergyToGroove(this);
            GameUITool.SetActive(false, GrayGrow.gameObject);
            ResetValue(GrayGrow.value, ref nextGrayGrowV);
            Debug.Log("能量蓄满，准备使用");
            GrowEnergyValue();
        }
        
    }

    public void GrowEnergyValue()
    {

        // Runs for a third of growTime (0.5 / 3, about 0.17 s) with an OutBack ease, so the bar
        // briefly overshoots 0.85 before settling.
        DOTween.To(() => EnergyGrow.value, (x) => EnergyGrow.value = x, 0.85f, growTime/3).SetEase(Ease.OutBack)
            .OnComplete(()=> { });
    }

    public void ResetValue(float v1,ref float v2)
    {
        v1 = v2 = 0;
    }

    public void Use()
    {
        InitAtStart();
    }
}
