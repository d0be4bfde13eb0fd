/*
 * Slides in a side panel with the player's gold and diamond totals, pays out the current battle
 * chest and animates the result. SlideIn plays the first two child DOTweenAnimations forward. Once
 * the second finishes, it launches five coin and five diamond icons and adds the chest's coinAdd
 * and diamondAdd to the profile. After 0.8 s it rolls the labels to the new totals, and after
 * another 0.8 s it slides back out and calls RecoverGame.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 
/// 抽屉将结算的两种资源Coin和Diamond的UI部分的脚本
/// 
/// 全场景只有一个存在
/// </summary>
public class SideAssetCtr : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake in hierarchy order. Indexes 0 and 1 are the slide pair, so at least two
    /// animated children are needed.
    /// </summary>
    DOTweenAnimation[] dOTweenAnimations;

    [SerializeField] private Text coin;
    [SerializeField] private Text diamond;

    [SerializeField] private Transform coinPos;
    [SerializeField] private Transform diamondPos;

    [SerializeField] private GameObject coinObj;
    [SerializeField] private GameObject diamondObj;
    
    /// <summary>
    /// Optional callback, run at the end of SlideIn just after the slide-out starts.
    /// </summary>
    [HideInInspector] public UnityEngine.Events.UnityAction RecoverGame;

    private void Awake()
    {
        dOTweenAnimations = GetComponentsInChildren<DOTweenAnimation>();
    }

    void Start()
    {
        SetCoinNum();
        SetDiamondNum();
    }

    private void Update()
    {
        // A debug key: SlideIn pays the last chest again, so release builds ignore it.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.I))
        {
            SlideIn();
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            SlideOut();
        }
    }

    public void SlideIn()
    {
        dOTweenAnimations[0].DOPlayForward();
        dOTweenAnimations[1].DOPlayForward();

        // The labels are set to the pre-chest totals here, so the later roll counts up from these
        // values to the totals after payment.
        SetCoinNum();
        SetDiamondNum();

        // 存储点数的显示 
        Sequence sequence = DOTween.Sequence();
        // Waiting for the second animation's duration lets the panel finish sliding in before the
        // icons launch toward it.
        sequence.AppendInterval(dOTweenAnimations[1].duration)
            .AppendCallback(() =>
            {
                MoreFlyingGameobject(coinObj, coinObj.transform.position, 5, coinPos.position, 0.8f);
                MoreFlyingGameobject(diamondObj, diamondObj.transform.position, 5, diamondPos.position, 0.8f);

                // The profile changes in the same callback that launches the icons, 0.8 s before
                // the labels start rolling.
                GameContext.Instance.GetUserProfiles().gold +=
                    BattleSceneUI.Instance.treasureChest.coinAdd;
                GameContext.Instance.GetUserProfiles().diamond +=
                    BattleSceneUI.Instance.treasureChest.diamondAdd;
            })
            .AppendInterval(0.8f)
            .AppendCallback(() =>
            {
                GameUITool.RollingNumber(coin, GameContext.Instance.GetUserProfiles().gold);
                GameUITool.RollingNumber(diamond, GameContext.Instance.GetUserProfiles().diamond);
            })
            .AppendInterval(0.8f)
            .AppendCallback(() =>
            {
                SlideOut();
                RecoverGame?.Invoke();
            });
    }

    /// <summary>
    /// Plays both animations backwards to hide the panel; the O key in Update also calls this.
    /// </summary>
    public void SlideOut()
    {
        dOTweenAnimations[0].DOPlayBackwards();
        dOTweenAnimations[1].DOPlayBackwards();
    }

    /// <summary>
    /// 设置Coin的数值
    /// </summary>
    /// <param name="num"></param>
    public void SetCoinNum(int num = 0)
    {
        coin.text = GameContext.Instance.GetUserProfiles().gold.ToString();
    }

    /// <summary>
    /// 设置Diamond的数值
    /// </summary>
    /// <param name="num"></param>
    public void SetDiamondNum(int num = 0)
    {
        diamond.text = GameContext.Instance.GetUserProfiles().diamond.ToString();
    }

    /// <summary>
    /// Clones num icons on top of the first object named Canvas at startPos and queues them for
    /// FlyOneByOne. With isSingleImage false it also hides each clone's first grandchild; the
    /// default of true skips that step. assetType is only passed through as the sound played on
    /// arrival.
    /// </summary>
    void MoreFlyingGameobject(GameObject obj, Vector3 startPos, int num, Vector3 target, float time, int assetType = 21,
        bool isSingleImage = true)
    {
        Queue<GameObject> flyingObject = new Queue<GameObject>();

        if (!isSingleImage)
        {
            for (int i = 0; i < num; i++)
            {
                GameObject clone = Instantiate(obj, GameObject.Find("Canvas").transform);

                clone.transform.SetAsLastSibling();

                clone.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);

                clone.transform.position = startPos;
                clone.gameObject.SetActive(true);
                flyingObject.Enqueue(clone);
            }
        }
        else
        {
            for (int i = 0; i < num; i++)
            {
                GameObject clone = Instantiate(obj, GameObject.Find("Canvas").transform);

                clone.transform.SetAsLastSibling();

                clone.transform.position = startPos;
                clone.gameObject.SetActive(true);
                flyingObject.Enqueue(clone);
            }
        }


        StartCoroutine(FlyOneByOne(flyingObject, 0.3f, target, time, assetType));
    }

    private IEnumerator FlyOneByOne(Queue<GameObject> flying, float intervalTime, Vector3 target,
        float time, int assetType)
    {
        // Launches one icon every 0.06 s. With 5 icons and a 0.8 s flight, the last one leaves at
        // 0.24 s and lands at 1.04 s, and each arrival plays the assetType sound before the icon
        // is destroyed.
        while (flying.Count > 0)
        {
            GameObject flyObj = flying.Dequeue();
            var sequence = DOTween.Sequence();
            sequence.Append(flyObj.transform.DOMove(target, time))
                .OnComplete(() =>
                {
                    AudioManager.Instance.Play(assetType);
                    Destroy(flyObj);
                });

            yield return new WaitForSeconds(0.06f);
        }
    }
}
