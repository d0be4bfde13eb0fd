/*
 * Handles the chest-monster reward. Open copies the chest's gold and diamonds, blocks input,
 * pauses balls and plays the big box's open clip. When that clip completes, the box hides and the
 * side panel slides in with Resume as its callback; Resume unpauses the balls and restores input.
 */
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 宝箱怪掉落：打死宝箱怪时大宝箱打开，抽屉收下金币和钻石，然后战斗继续
/// </summary>
public class TreasureChestCtr : MonoBehaviour
{
    public int coinAdd;
    public int diamondAdd;
    public BigTreasureBoxCtr bigBox;
    [SpineAnimation]
    public string openAnimation = "open";

    void Start()
    {
        bigBox.gameObject.SetActive(false);
    }

    public void Open(ChestMob chest)
    {
        coinAdd = chest.gold;
        diamondAdd = chest.diamond;
        // Input goes off before the animation starts, so no launch can begin while the box is
        // open.
        TestGameManager.instance.SetInteractable(false);
        BulletsManager.instance.PauseAllCurrentBullets();
        bigBox.gameObject.SetActive(true);
        var track = bigBox.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, openAnimation, false);
        track.Complete += entry =>
        {
            bigBox.gameObject.SetActive(false);
            SideAssetCtr sideAsset = BattleSceneUI.Instance.sideAsset;
            sideAsset.RecoverGame = Resume;
            sideAsset.SlideIn();
        };
    }

    void Resume()
    {
        BulletsManager bullets = BulletsManager.instance;
        // 宝箱打开时本轮已经结束（或本来就没在发射），收回后不再开始下一轮
        bullets.IsChestTriggeredNextRound = !bullets.IsShooting;
        bullets.ResumeAllCurrentBullets();
        TestGameManager.instance.SetInteractable(true);
    }
}
