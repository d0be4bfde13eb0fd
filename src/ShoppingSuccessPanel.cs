/*
 * Shows a purchase-result panel and, when the screen is tapped, sends the bought coin, diamond and
 * stamina icons flying to the coinPos, diamondPos and staminaPos targets. Callers chain the fluent
 * setters: SetAwardsContent comes first, because SetContentsImageInfo reads its award dictionary,
 * and SetActive reveals child 0. SetContentsImageInfo fills the Content list and keeps a hidden
 * Canvas copy of each row's image in coinFly, diamondFly or staminaFly. The tap handler hides the
 * panel, clears the rows, launches those copies through AwardsFlyToTop, and 0.5 seconds later
 * fires and empties FullScreenClick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// 购物成功界面脚本
/// </summary>
public class ShoppingSuccessPanel : MonoBehaviour
{
    [Serializable]
    public struct ContentSprite
    {
        public Sprite stamina;//体力
        public Sprite coin;//金币
        public Sprite diamond;//钻石
        public Sprite magicStone;
    }

    public ContentSprite contentSprite;

    /// <summary>
    /// Row prefab, cloned under Content once per award kind; it must carry a ContentObj, whose
    /// image child is what gets copied into the flying icons.
    /// </summary>
    public ContentObj contentObj;//购买内容的预制件

    Button screenBtn;//点击屏幕的按钮
    Transform content;

    AwardsForPlayer m_awardPanle;//游戏内容显示的场合
    AwardsForPlayer awardPanleContent;//游戏内容显示的场合

    /// <summary>
    /// Hidden Canvas-level copies made by SetContentsImageInfo. Each one stays null when the award
    /// has no entry of that kind, and that is how AwardsFlyToTop skips it.
    /// </summary>
    GameObject diamondFly;//飞的钻石图
    GameObject coinFly;//飞的金币图
    GameObject staminaFly;//飞的体力

    public Transform diamondPos;
    public Transform coinPos;
    public Transform staminaPos;

    //存放点击屏幕跟着执行的事件
    FullScreenOnClick fullScreenClick = new FullScreenOnClick();

    /// <summary>
    /// Listeners added here run once, 0.5 seconds after the tap, and are then all removed, so a
    /// caller must add them again for each showing.
    /// </summary>
    public FullScreenOnClick FullScreenClick
    {
        get { return fullScreenClick; }
    }


    void Awake()
    {
        screenBtn = transform.Find("Panel").Find("ScreenBtn").GetComponent<Button>();
        content = transform.Find("Panel").Find("Content");


        //点击按钮
        screenBtn.onClick.AddListener(() =>
        {
            // Child 0 is the object that SetActive turns on, so the panel disappears at once while
            // the icons are still flying.
            transform.GetChild(0).gameObject.SetActive(false);
            //执行对应的函数
            for (int i = 0; i < content.childCount; i++)
            {
                content.GetChild(i).GetComponent<ContentObj>().Destroy();
            }

            AwardsFlyToTop();

            ExecuteFullScreenClick();
        });
    }

    /// <summary>
    /// 飞图标至3D UI
    /// </summary>
    void AwardsFlyToTop()
    {
        if (diamondFly != null)
        {
            // Diamonds fly as 5 clones and the template diamondFly is destroyed once they are made;
            // coin and stamina fly as one object each.
            MoreFlyingGameobject(diamondFly, diamondFly.transform.parent, 5, diamondPos.position, 0.5f);
            Destroy(diamondFly);
        }

        if (coinFly != null)
        {
            coinFly.SetActive(true);
            // The coin moves and shrinks to half size together over 0.5 s with an ease-in curve,
            // and is destroyed on arrival, after which coinFly compares equal to null in Unity.
            Sequence move_scale = DOTween.Sequence();
            move_scale.Append(coinFly.transform.DOMove(coinPos.position, 0.5f))
                .Join(coinFly.transform.DOScale(0.5f, 0.5f)).SetEase(Ease.InCubic).OnComplete(() =>
                {
                    Destroy(coinFly);
                });
        }

        if (staminaFly != null)
        {
            staminaFly.SetActive(true);
            Sequence move_scale = DOTween.Sequence();
            move_scale.Append(staminaFly.transform.DOMove(staminaPos.position, 0.5f))
                .Join(staminaFly.transform.DOScale(0.5f, 0.5f)).SetEase(Ease.InCubic).OnComplete(() =>
                {
                    Destroy(staminaFly);
                });
        }
    }

    /// <summary>
    /// Clones num copies of obj under parent, all shown at once at obj's position, and hands them
    /// to FlyOneByOne so that they launch one at a time rather than together.
    /// </summary>
    void MoreFlyingGameobject(GameObject obj, Transform parent, int num, Vector3 target, float time)
    {
        Queue<GameObject> flyingObject = new Queue<GameObject>();
        for (int i = 0; i < num; i++)
        {
            GameObject clone = Instantiate(obj, parent);
            clone.gameObject.SetActive(true);
            flyingObject.Enqueue(clone);
        }

        StartCoroutine(FlyOneByOne(flyingObject, 0.3f, target, time));
    }

    private IEnumerator FlyOneByOne(Queue<GameObject> flying, float intervalTime, Vector3 target,
        float time)
    {
        // The gap between launches comes from intval, which a 2-second InBounce tween drives from
        // 1 to 0. Each wait reads its current value, so with 5 diamonds the first clone leaves at
        // once, the early gaps are close to 1 s and the later ones get shorter.
        float intval = 1;
        DOTween.To(() => intval, x => intval = x, 0, 2).SetEase(Ease.InBounce);
        while (flying.Count > 0)
        {
            GameObject flyObj = flying.Dequeue();
            var move_scale = DOTween.Sequence();
            move_scale.Append(flyObj.transform.DOMove(target, time))
                .Join(flyObj.transform.DOScale(0.5f, time)).SetEase(Ease.InCubic).OnComplete(() =>
                {
                    Destroy(flyObj);
                });
            yield return new WaitForSeconds(intval);
        }
    }

    /// <summary>
    /// 执行点击屏幕的函数
    /// </summary>
    void ExecuteFullScreenClick()
    {
        float time = 0;

        // An otherwise empty 0.5 s tween acts as a timer that matches the coin and stamina flight
        // time before the listeners run.
        DOTween.To(()=>time,x=>time=x,1,0.5f).OnComplete(() =>
        {
            fullScreenClick.Invoke();
            fullScreenClick.RemoveAllListeners();
        });
    }

    /// <summary>
    /// 显示的内容图片信息
    /// </summary>
    public ShoppingSuccessPanel SetContentsImageInfo()
    {
        // Each award kind present in the dictionary gets a row in Content and a hidden copy of its
        // image on the first object named Canvas; kinds that are absent leave their fly field
        // null.
        if (m_awardPanle.contentInfoDic.ContainsKey(AwardsForPlayer.AwardItem.coin))
        {
            var icon = CreatContentObj(contentSprite.coin, m_awardPanle.contentInfoDic[AwardsForPlayer.AwardItem.coin]);
            coinFly = Instantiate(icon, GameObject.Find("Canvas").transform);
            coinFly.SetActive(false);
        }

        if (m_awardPanle.contentInfoDic.ContainsKey(AwardsForPlayer.AwardItem.diamond))
        {
            var icon = CreatContentObj(contentSprite.diamond,
                m_awardPanle.contentInfoDic[AwardsForPlayer.AwardItem.diamond]);
            diamondFly = Instantiate(icon, GameObject.Find("Canvas").transform);
            diamondFly.SetActive(false);
        }

        if (m_awardPanle.contentInfoDic.ContainsKey(AwardsForPlayer.AwardItem.stamina))
        {
            var icon = CreatContentObj(contentSprite.stamina,
                m_awardPanle.contentInfoDic[AwardsForPlayer.AwardItem.stamina]);
            staminaFly = Instantiate(icon, GameObject.Find("Canvas").transform);
            staminaFly.SetActive(false);
        }

        return this;
    }

    private GameObject CreatContentObj(Sprite sprite, int amount)
    {
        var target = Instantiate(contentObj.gameObject, content);
        target.GetComponent<ContentObj>().SetImage(sprite, amount.ToString());
        // Returns the row's image object rather than the row, so the caller copies only the icon;
        // the row itself stays in Content until the tap destroys it.
        return target.GetComponent<ContentObj>().image.gameObject;
    }

    /// <summary>
    /// 显示按钮
    /// </summary>
    public ShoppingSuccessPanel SetActive()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        return this;
    }

    public ShoppingSuccessPanel SetAwardsContent(AwardsForPlayer awardPanleContent)
    {
        // This only stores the reference, but SetContentsImageInfo dereferences it, so this call
        // must come first.
        m_awardPanle = awardPanleContent;
        return this;
    }

    public void GotoEnterGame()
    {
        CanvasRoot.Instance.RestoreTotalUIState().ClearStates();
    }

    public class FullScreenOnClick : UnityEngine.Events.UnityEvent
    {
    }
}
