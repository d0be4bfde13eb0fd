/*
 * A singleton that holds battle UI references. It hides tips at start, and Flicker or StopFlicker
 * play or rewind the tips' DOTween animation. Warning spawns the warning prefab under a given
 * parent and returns it. ContextMenu entries allow triggering from the Inspector.
 */
using SolbeLor;
using UnityEngine;

public class BattleSceneUI : Singleton<BattleSceneUI>
{
    public GameObject tips;
    public GameObject warning;
    [SerializeField]
    public TreasureChestCtr treasureChest;
    [SerializeField]
    internal SideAssetCtr sideAsset;
	// Use this for initialization
	void Start ()
	{
	    tips.gameObject.SetActive(false);
	}

    [ContextMenu("Flicker")]
    public void Flicker()
    {
        tips.gameObject.SetActive(true);
        tips.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlay();
    }
    [ContextMenu("Stopflicker")]
    public void StopFlicker()
    {
        // Rewinding before hiding returns tips to its first tween frame for the next Flicker.
        tips.GetComponent<DG.Tweening.DOTweenAnimation>().DORewind();
        tips.gameObject.SetActive(false);
    }

    public GameObject Warning(Vector3 pos,Transform parent)
    {
        return Instantiate(warning,pos,Quaternion.identity,parent);
    }
}
