/*
 * Shows a reward panel. A caller hands it an AwardsForPlayer, builds one icon entry for each coin,
 * diamond or green-stone award, then activates the panel; each setter returns this, so the calls
 * chain. Coin and diamond icons are also cloned, hidden, under the scene's Canvas. Clicking the
 * full-screen button hides the panel, destroys the entries and flies the clones to coinPos and
 * diamondPos. Half a second later it fires FullScreenClick once and clears its listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class PanelContentCtr : MonoBehaviour
{
    public ContentSprite contentSprite;
    public ContentObj contentObj;
    private Button screenBtn;
    private Transform content;

    private AwardsForPlayer m_awardPanle;

    public FullScreenOnClick FullScreenClick { get { return fullScreenClick; } }
    /// <summary>
    /// Listeners added here run only once, because ExecuteFullScreenClick removes them all right
    /// after invoking.
    /// </summary>
    private FullScreenOnClick fullScreenClick = new FullScreenOnClick();
    private GameObject diamondFly;
    private GameObject coinFly;

    public Transform diamondPos;
    public Transform coinPos;

    void Awake()
    {
        // Both lookups assume the child paths Panel/ScreenBtn and Panel/Content. If a child is
        // renamed, Find returns null and the calls that follow throw.
        screenBtn = transform.Find("Panel").Find("ScreenBtn").GetComponent<Button>();
        content = transform.Find("Panel").Find("Content");
        screenBtn.onClick.AddListener(
            () =>
            {
                transform.GetChild(0).gameObject.SetActive(false);
                for (int i = 0; i < content.childCount; i++)
                {
                    content.GetChild(i).GetComponent<ContentObj>().Destroy();
                }

                //奖励飞入效果
                AwardsFlyToTop();

                //执行全屏按钮被点击事件 //为了 receive 动画 
                ExecuteFullScreenClick();
            });
    }

    /// <summary>
    /// 奖励飞入效果
    /// </summary>
    private void AwardsFlyToTop()
    {
        // The clone is set only in SetContentsImageInfo, and only when a diamond award exists.
        // After the tween destroys it, Unity's null comparison treats it as null, so a later click
        // skips it.
        if (diamondFly != null)
        {
            diamondFly.SetActive(true);
            Sequence seq = DOTween.Sequence();
            seq.Append(diamondFly.transform.DOMove(diamondPos.position, 0.5f));
            seq.Join(diamondFly.transform.DOScale(0.5f, 0.5f)).SetEase(Ease.OutCubic).OnComplete(() => { Destroy(diamondFly); });
        }
        if (coinFly != null)
        {
            coinFly.SetActive(true);
            Sequence seq = DOTween.Sequence();
            seq.Append(coinFly.transform.DOMove(coinPos.position, 0.5f));
            seq.Join(coinFly.transform.DOScale(0.5f, 0.5f)).SetEase(Ease.OutCubic).OnComplete(() => { Destroy(coinFly); });
        }
    }

    /// <summary>
    /// 执行全屏回调 延时 0.5s 执行
    /// </summary>
    private void ExecuteFullScreenClick()
    {
        // The tween drives a throwaway float from 0 to 1 over 0.5 s purely as a timer, matching
        // the 0.5 s fly animation before the callback runs.
        float time = 0f;
        DOTween.To(() =>
        {
            return time;
        },
        (float x) =>
        {
            time = x;
        },
        1f,
        0.5f)
        .OnComplete(() =>
        {
            fullScreenClick.Invoke();
            fullScreenClick.RemoveAllListeners();
        });
    }

    /// <summary>
    /// 设置标题等内容的图片和文本信息
    /// </summary>
    public PanelContentCtr SetContentsImageInfo()
    {
        // Reads m_awardPanle, so SetAwardsContent must have run first. For a coin award of 4000,
        // one entry labelled "4000" is added and its image is cloned as coinFly.
        if (m_awardPanle.contentInfoDic.ContainsKey(AwardsForPlayer.AwardItem.coin))
        {
            GameObject coinIcon = CreatContentObj(contentSprite.coin, m_awardPanle.contentInfoDic[AwardsForPlayer.AwardItem.coin]);
            coinFly = GameObject.Instantiate(coinIcon, GameObject.Find("Canvas").transform);
            coinFly.SetActive(false);
        }
        if (m_awardPanle.contentInfoDic.ContainsKey(AwardsForPlayer.AwardItem.diamond))
        {
            GameObject diamondIcon = CreatContentObj(contentSprite.diamond, m_awardPanle.contentInfoDic[AwardsForPlayer.AwardItem.diamond]);
            diamondFly = GameObject.Instantiate(diamondIcon, GameObject.Find("Canvas").transform);
            diamondFly.SetActive(false);
        }
        if (m_awardPanle.contentInfoDic.ContainsKey(AwardsForPlayer.AwardItem.greenStone))
        {
            CreatContentObj(contentSprite.magicStone, m_awardPanle.contentInfoDic[AwardsForPlayer.AwardItem.greenStone]);
        }
        return this;
    }

    /// <summary>
    /// 创建奖励的对象
    /// </summary>
    /// <returns></returns>
    private GameObject CreatContentObj(Sprite sprite, int amount)
    {
        GameObject go = Instantiate(contentObj.gameObject, content);
        go.GetComponent<ContentObj>().SetImage(sprite, amount.ToString());
        // Returns the entry's image object rather than the entry itself, so the caller clones just
        // the icon for the fly effect.
        return go.GetComponent<ContentObj>().image.gameObject;
    }

    /// <summary>
    /// 使本界面显示
    /// </summary>
    public PanelContentCtr SetActive()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        return this;
    }

    /// <summary>
    /// 设置面板的奖励内容
    /// </summary>
    /// <param name="awardPanleContent"></param>
    /// <returns></returns>
    public PanelContentCtr SetAwardsContent(AwardsForPlayer awardPanleContent)
    {
        m_awardPanle = awardPanleContent;
        return this;
    }

    //内容图片
    [System.Serializable]
    public struct ContentSprite
    {
        public Sprite stamina;
        public Sprite coin;
        public Sprite diamond;
        public Sprite magicStone;
    }

    public class FullScreenOnClick : UnityEvent
    {

    }
}
