/*
 * Shows a reward panel of earned assets and, when it closes, flies copies of each asset icon
 * toward its counter on screen. Callers chain the setters, each returning this: SetAwardsContent
 * must come before SetContentsImageInfo, which builds one entry per award kind and keeps a hidden
 * icon copy under the Canvas. Closing, by the screen button or the escape stack, destroys the
 * entries and flies or discards the kept copies. It then turns off Canvas raycasts for 0.3 s,
 * after which it runs and clears the FullScreenClick listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SolbeLor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerGetAssetDisplay : MonoBehaviour 
{
    #region member variable

    /// <summary>
    /// Parameterless event whose listeners run once after the panel closes and are then removed.
    /// </summary>
    public class FullScreenOnClick : UnityEvent { }

    public static UnityAction ShoppingDetailsShow;

    public ContentSprite contentSprite;
    public ContentObj contentObj;

    private Button screenBtn;
    private Transform content;
    private Transform stoneContainer;
    /// <summary>
    /// Reward set by SetAwardsContent; SetContentsImageInfo reads its dictionary with no null
    /// check, so it must be set first.
    /// </summary>
    private AwardsForPlayer m_awardPanle;

    FullScreenOnClick fullScreenClick = new FullScreenOnClick();
    /// <summary>
    /// When false, the next close destroys the hidden icon copies instead of animating them, and
    /// that path sets it back to true.
    /// </summary>
    private bool fly = true;

    /// <summary>
    /// Hidden icon copies parented under the Canvas; each stays null unless its award kind was in
    /// the dictionary, and null ones are skipped on close.
    /// </summary>
    private GameObject diamondFly;
    private GameObject coinFly;
    private GameObject staminaFly;
    private GameObject greenStoneFly;
    private GameObject yellowStoneFly;
    private GameObject purpleStoneFly;

    public Transform stonesTargetPos;            // fly target.
    public Transform diamondPos;
    public Transform coinPos;
    public Transform staminaPos;

    [Space]
    public Transform AllTitleParent;               // titles gameobject container

    /// <summary>
    /// Holds one object at a time; SetActive destroys it through CleanObjectPool.
    /// </summary>
    private GameObject objectPool;
    /// <summary>
    /// Cleared by Wait for one second; both close paths return early while it is false.
    /// </summary>
    bool canClose = true;

    #endregion

    #region others
    #region object pool
    public void CleanObjectPool()
    {
        // Unity's object test is false for null or already destroyed objects, so a repeated call
        // does nothing.
        if (objectPool)
            Destroy(objectPool);
    }
    public void PutObjectToThePool(GameObject obj)
    {
        objectPool = obj;
    }
    #endregion

    /// <summary>
    /// handle full screen button on click event.
    /// so you can return to normal ui setting
    /// </summary>
    public FullScreenOnClick FullScreenClick { get { return fullScreenClick; } }

    public PlayerGetAssetDisplay Wait()
    {
        // The sequence only waits 1 s before re-enabling close; overlapping calls each start their
        // own timer, so the earliest to end re-enables closing.
        canClose = false;

        DOTween.Sequence().AppendInterval(1f).AppendCallback(() => {
            canClose = true;
        });
        return this;
    }

    #endregion
    // init function
    private void Awake()
    {
        // Expects children Panel/ScreenBtn, Panel/Content and Panel/ContentStone; if one is
        // missing, Find returns null and the next call throws.
        screenBtn = transform.Find("Panel").Find("ScreenBtn").GetComponent<Button>();
        content = transform.Find("Panel").Find("Content");
        stoneContainer = transform.Find("Panel").Find("ContentStone");
        screenBtn.onClick.AddListener(() => {

            if (!canClose)
                return;

            // Child 0 is the object SetActive shows, so hiding it closes the view.
            transform.GetChild(0).gameObject.SetActive(false);
            for (int i = 0; i < content.childCount; i++)
            {
                content.GetChild(i).GetComponent<ContentObj>().Destroy();
            }
            for (int i = 0; i < stoneContainer.childCount; i++)
            {
                stoneContainer.GetChild(i).GetComponent<ContentObj>().Destroy();
            }

            // Icons start flying before input is blocked and the close listeners are scheduled.
            AwardsFlyToTop();

            ExecuteFullScreenClick();

        });
    }

    /// <summary>
    /// Same steps as the screen button listener; EscapeKeyAddClosePanelDir registers it on the
    /// escape stack.
    /// </summary>
    private void EscapeClose()
    {
        if (!canClose)
            return;
        transform.GetChild(0).gameObject.SetActive(false);
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).GetComponent<ContentObj>().Destroy();
        }
        for (int i = 0; i < stoneContainer.childCount; i++)
        {
            stoneContainer.GetChild(i).GetComponent<ContentObj>().Destroy();
        }

        AwardsFlyToTop();
        ExecuteFullScreenClick();
    }

    /// <summary>
    /// Each kept copy becomes five clones flying to its target, and the last argument is the sound
    /// played as each lands: 22 for diamond and stones, 21 for coin, 10 for stamina.
    /// </summary>
    private void AwardsFlyToTop()
    {
        if (!fly)
        {
            // Skipping destroys the hidden fly templates under the Canvas, then drops the
            // references.
            fly = true;
            foreach (var template in new[] { diamondFly, coinFly, staminaFly, greenStoneFly, purpleStoneFly, yellowStoneFly })
                if (template != null) Destroy(template);
            ClearFlyings();
            return;
        }

        // MoreFlyingGameobject destroys each copy, so on a later close Unity's null check treats
        // these fields as null and nothing flies twice.
        if (diamondFly != null)
            MoreFlyingGameobject(diamondFly, diamondFly.transform.parent, 5, diamondPos.position, 0.5f, 22);
        if (coinFly != null)
            MoreFlyingGameobject(coinFly, coinFly.transform.parent, 5, coinPos.position, 0.5f, 21);
        if (staminaFly != null)
            MoreFlyingGameobject(staminaFly, staminaFly.transform.parent, 5, staminaPos.position, 0.5f, 10);
        if (greenStoneFly != null)
            MoreFlyingGameobject(greenStoneFly, greenStoneFly.transform.parent, 5, stonesTargetPos.position, 0.5f, 22);
        if (purpleStoneFly != null)
            MoreFlyingGameobject(purpleStoneFly, purpleStoneFly.transform.parent, 5, stonesTargetPos.position, 0.5f, 22);
        if (yellowStoneFly != null)
            MoreFlyingGameobject(yellowStoneFly, yellowStoneFly.transform.parent, 5, stonesTargetPos.position, 0.5f, 22);
    }

    /// <summary>
    /// Drops the references only; the objects must already be destroyed, as the skip path does.
    /// </summary>
    private void ClearFlyings()
    {
        diamondFly = null;
        coinFly = null;
        staminaFly = null;
        greenStoneFly = null;
        purpleStoneFly = null;
        yellowStoneFly = null;
    }

    /// <summary>
    /// Makes num active clones beside the template, destroys the template and starts the staggered
    /// flight.
    /// </summary>
    private void MoreFlyingGameobject(GameObject obj, Transform parent, int num, Vector3 target, float time, int assetType = 21)
    {
        Queue<GameObject> flying = new Queue<GameObject>();
        for (int i = 0; i < num; i++)
        {
            GameObject copyObj = Instantiate(obj, parent);
            copyObj.gameObject.SetActive(true);
            flying.Enqueue(copyObj);
        }
        Destroy(obj);
        StartCoroutine(FlyOneByOne(flying, 0.3f, target, time, assetType));
    }

    /// <summary>
    /// Each clone moves to target while scaling to 0.5 over time with OutCubic easing, then plays
    /// the sound and destroys itself. With five clones, a 0.06 s gap and time 0.5, the last one
    /// starts at 0.24 s and lands at 0.74 s.
    /// </summary>
    private IEnumerator FlyOneByOne(Queue<GameObject> flying, float intervalTime, Vector3 target, float time, int assetType)
    {
        while (flying.Count > 0)
        {
            GameObject flyer = flying.Dequeue();
            Sequence move_scale = DOTween.Sequence();

            move_scale.Append(flyer.transform.DOMove(target, time))
                .Join(flyer.transform.DOScale(0.5f, time))
                .SetEase(Ease.OutCubic)
                .OnComplete(() => {
                    AudioManager.Instance.Play(assetType);
                    Destroy(flyer);
                });
            yield return new WaitForSeconds(0.06f);
        }
    }

    /// <summary>
    /// exec full screen touch
    /// after tween execute complete,then run.
    /// </summary>
    private void ExecuteFullScreenClick()
    {
        // Turns off raycasts on the object named Canvas so clicks are ignored until the timer
        // ends.
        GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = false;

        // Tweening a throwaway float from 0 to 1 serves as a 0.3 s timer.
        float t = 0;
        DOTween.To(() => t, x => t = x, 1, 0.3f)
            .OnComplete(() => {
                GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = true;
                fullScreenClick.Invoke();
                // Listeners are removed after they run, so each must be added again before the
                // next close.
                fullScreenClick.RemoveAllListeners();

            });
    }

    /// <summary>
    /// Coin, diamond and stamina entries go into content, and the three stones into stoneContainer.
    /// Each returned icon is copied under the Canvas and hidden, to serve as that kind's flying
    /// template.
    /// </summary>
    public PlayerGetAssetDisplay SetContentsImageInfo()
    {
        if (m_awardPanle.contentInfoDic.ContainsKey(AwardsForPlayer.AwardItem.coin))
        {
            var coinFlyIcon = CreatContentObj(contentSprite.coin, m_awardPanle.contentInfoDic[AwardsForPlayer.AwardItem.coin],content);
            coinFly = Instantiate(coinFlyIcon, GameObject.Find("Canvas").transform);
            coinFly.SetActive(false);
        }
        
        if (m_awardPanle.contentInfoDic.ContainsKey(AwardsForPlayer.AwardItem.diamond))
        {
            var diamondFlyIcon = CreatContentObj(contentSprite.diamond, m_awardPanle.contentInfoDic[AwardsForPlayer.AwardItem.diamond],content);
            diamondFly = Instantiate(diamondFlyIcon, GameObject.Find("Canvas").transform);
            diamondFly.SetActive(false);
        }

        if (m_awardPanle.contentInfoDic.ContainsKey(AwardsForPlayer.AwardItem.stamina))
        {
            var staminaFlyIcon = CreatContentObj(contentSprite.stamina, m_awardPanle.contentInfoDic[AwardsForPlayer.AwardItem.stamina],content);
            staminaFly = Instantiate(staminaFlyIcon, GameObject.Find("Canvas").transform);
            staminaFly.SetActive(false);
        }        

        if (m_awardPanle.contentInfoDic.ContainsKey(AwardsForPlayer.AwardItem.greenStone))
        {
            // The green stone uses the magicStone sprite.
            var greenStoneFlyIcon = CreatContentObj(contentSprite.magicStone, m_awardPanle.contentInfoDic[AwardsForPlayer.AwardItem.greenStone],stoneContainer);
            greenStoneFly = Instantiate(greenStoneFlyIcon, GameObject.Find("Canvas").transform);
            greenStoneFly.SetActive(false);
        }
        if (m_awardPanle.contentInfoDic.ContainsKey(AwardsForPlayer.AwardItem.purpleStone))
        {
            var purpleStoneFlyIcon = CreatContentObj(contentSprite.purpleStone, m_awardPanle.contentInfoDic[AwardsForPlayer.AwardItem.purpleStone],stoneContainer);
            purpleStoneFly = Instantiate(purpleStoneFlyIcon, GameObject.Find("Canvas").transform);
            purpleStoneFly.SetActive(false);
        }
        if (m_awardPanle.contentInfoDic.ContainsKey(AwardsForPlayer.AwardItem.yellowStone))
        {
            var yellowStoneFlyIcon = CreatContentObj(contentSprite.yellowStone, m_awardPanle.contentInfoDic[AwardsForPlayer.AwardItem.yellowStone],stoneContainer);
            yellowStoneFly = Instantiate(yellowStoneFlyIcon, GameObject.Find("Canvas").transform);
            yellowStoneFly.SetActive(false);
        }

        return this;
    }

    /// <summary>
    /// Instantiates the entry prefab under container and sets its sprite and amount text, so 150
    /// becomes "150". It returns only the image's GameObject, so the caller copies just the icon.
    /// </summary>
    private GameObject CreatContentObj(Sprite sprite, int amount, Transform container)
    {
        GameObject go = Instantiate(contentObj.gameObject, container);

        go.GetComponent<ContentObj>().SetImage(sprite, amount.ToString());

        return go.GetComponent<ContentObj>().image.gameObject;
    }

    #region add functions in stack

    /// <summary>
    /// Destroys the pooled object, shows the panel and starts registering the escape close.
    /// </summary>
    public PlayerGetAssetDisplay SetActive()
    {
        CleanObjectPool();
        transform.GetChild(0).gameObject.SetActive(true);
        StartCoroutine(EscapeKeyAddClosePanelDir());
        return this;
    }

    private IEnumerator EscapeKeyAddClosePanelDir()
    {
        Debug.Log("<color=green>Waiting for push the first direction in stack</color>");
        // Waits until EscapeKeyCtr reports 100 for Back2MainPageDirInStack before pushing
        // EscapeClose; the coroutine stops if this component is disabled or destroyed first.
        yield return new WaitUntil(() => Singleton<EscapeKeyCtr>.Instance.Back2MainPageDirInStack == 100);

        Debug.Log("<color=green>stack is not empty</color>");

        Singleton<EscapeKeyCtr>.Instance.AddDirections(() => {
            EscapeClose();
        });
    }

    public PlayerGetAssetDisplay SetAwardsContent(AwardsForPlayer awardPanleContent)
    {
        m_awardPanle = awardPanleContent;

        return this;
    }
    #endregion

    /// <summary>
    /// Restores the UI state held by CanvasRoot, then clears its stored states; this panel itself
    /// is not touched.
    /// </summary>
    public void GotoEnterGame()
    {
        CanvasRoot.Instance.RestoreTotalUIState()
            .ClearStates();
        
    }

    /// <summary>
    /// Activates only the title child at index and hides the rest. With four titles and index 2,
    /// only the third shows; an index out of range hides them all.
    /// </summary>
    public PlayerGetAssetDisplay SetTextDisplay(int index)
    {
        for (int i = 0; i < AllTitleParent.childCount; i++)
        {
            if (index == i)
                AllTitleParent.GetChild(i).gameObject.SetActive(true);
            else
                AllTitleParent.GetChild(i).gameObject.SetActive(false);
        }
        return this;
    }

    /// <summary>
    /// Sprites for each award kind, set in the Inspector; magicStone serves the green stone.
    /// </summary>
    [Serializable]
    public struct ContentSprite
    {
        public Sprite stamina;
        public Sprite coin;
        public Sprite diamond;
        public Sprite magicStone;
        public Sprite purpleStone;
        public Sprite yellowStone;
    }

    /// <summary>
    /// Passing false makes the next close discard the icons without flying them.
    /// </summary>
    internal PlayerGetAssetDisplay SetFly(bool v)
    {
        fly = v;
        return this;
    }
}
