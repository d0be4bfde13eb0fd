/*
 * Shows a piggy bank that fills with gold and can be emptied by a purchase. CurrentValue keeps the
 * bank's total in the user profile, caps it at maxValue and saves on every write. GetGold adds a
 * reward and animates the counter. PurchaseRequest opens the confirm panel only when the bank is
 * full. OnPurchaseResult moves the stored gold into the player's gold, flies coin effects, and
 * refreshes the asset bar once a delay has passed.
 */
using DG.Tweening;
using GameAnalyticsSDK;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PiggyBankCtr : GameUITool
{
    [SerializeField] private GameObject coinModel;
    [SerializeField] private Transform coinPos;
    [SerializeField] private Transform coinStartPos;

    /// <summary>
    /// This is the bank's capacity; any value at or above it counts as full.
    /// </summary>
    private const int maxValue = 5000;

    public static int CurrentValue
    {
        get {return GameContext.Instance.GetUserProfiles().piggyBankGold; }
        // Every write is capped and then saves the whole profile, so setting 5300 stores 5000.
        set
        {
            if (value >= maxValue)
            {
                GameContext.Instance.GetUserProfiles().piggyBankGold = maxValue;
            }
            else
            {
                GameContext.Instance.GetUserProfiles().piggyBankGold = value;
            }
            GameContext.Instance.SaveAll();
        }
    }

    public const string IapProductId =
        "magic.vs.monster.brickbreaker.bobble.free.android.1.99.goldpig";

    public SkeletonGraphic pigIsNotFull;
    public SkeletonGraphic pigIsFull;
    public Button fullAsBtn;
    public Button notFullAsBtn;
    public Text valueText;

    private PiggybankConfirmPanelCtr confirmPanelCtr;

    private string stand = "stand";
    private string collect = "shoujinbi";
    
    private void Start()
    {
        if (CurrentValue >= maxValue)
        {
            ShowFullAnim();
        }
        else
        {
            ShowNotFullAnim();
        }
        fullAsBtn.onClick.AddListener(PurchaseRequest);
        notFullAsBtn.onClick.AddListener(PurchaseRequest);
        // Shown as stored value over capacity, for example 1200/5000.
        valueText.text = CurrentValue + "/" + maxValue;
        confirmPanelCtr = FindObjectInScene<PiggybankConfirmPanelCtr>();
    }

    public void PurchaseRequest()
    {
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        Debug.Log("Purchase PiggyButton pressed");
        GameAnalytics.NewDesignEvent("ClickPurchaseGoldenPig");
        // Only a full bank opens the confirm panel; otherwise a tip says the bank is not full.
        if (CurrentValue >= maxValue)
        {
            confirmPanelCtr.Show();
        }
        else
        {
            Debug.Log("piggy bank is not full");
            GamePopOutTips.Instance.CreatTip((int)eNotice.PiggyNoFull);
        }
    }

    public void OnPurchaseResult()
    {
        Debug.Log("Purchase completed piggyBank");
        GameContext context = GameContext.Instance;
        UserProfiles profiles = context.GetUserProfiles();
        // removeAd is incremented on each purchase result, and only when it first reaches 1 is the
        // tracking event sent.
        profiles.removeAd++;
        if (profiles.removeAd == 1)
        {
            var firsebuy = new com.adjust.sdk.AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
            com.adjust.sdk.Adjust.trackEvent(firsebuy);
        }

        WithDraw();
        // The label is reset on the PiggyBankCtr found in the scene, which may not be this
        // instance.
        PiggyBankCtr bank = FindObjectInScene<PiggyBankCtr>();
        bank.valueText.text = "0/" + maxValue;
    }

    public void GetGold()
    {
        int oldValue = CurrentValue;
        // The reward is twice AdMgr.GetADGoldAmount() and goes through the capping setter.
        int addValueAmount = GetGoldRewardAmount();
        CurrentValue = CurrentValue + addValueAmount;
        // If the bank was already full, it only replays the full animation and does not tween the
        // label.
        if (oldValue>=maxValue)
        {
            ShowFullAnim();
        }
        else
        {
            ShowCollectAnim();
            // The label counts from the old value up to the new stored value over 0.7 seconds, for
            // example from 4800 to 5000, and switches to the full animation when the cap is
            // reached.
            DOTween.To(()=>oldValue, (x)=>oldValue=x, Mathf.Clamp(CurrentValue,0,999999), .7f).OnUpdate(() =>
                {
                    valueText.text = oldValue.ToString() +"/"+ maxValue;
                }).OnComplete(() =>
                {
                    if (CurrentValue>=maxValue)
                    {
                        ShowFullAnim();    
                    }
                }
                );
        }
    } 

    //显示满的动画
    private void ShowFullAnim()
    {
        pigIsNotFull.gameObject.SetActive(false);
        pigIsFull.gameObject.SetActive(true);
        pigIsFull.AnimationState.SetAnimation(0,"animation",true);
    }

    //显示没满的动画
    private void ShowNotFullAnim()
    {
        pigIsFull.gameObject.SetActive(false);
        pigIsNotFull.gameObject.SetActive(true);
        pigIsNotFull.AnimationState.SetAnimation(0,stand,true);
    }

    //收金币的动画
    private void ShowCollectAnim()
    {
        pigIsFull.gameObject.SetActive(false);
        pigIsNotFull.gameObject.SetActive(true);
        pigIsNotFull.AnimationState.SetAnimation(0, collect, false);
        pigIsNotFull.AnimationState.AddAnimation(0,stand,true,1.3f);
    }

    private void WithDraw()
    {
        GameContext context = GameContext.Instance;
        UserProfiles profiles = context.GetUserProfiles();
        // Gold is added before the bank is set to zero, and the SaveAll in the CurrentValue setter
        // then saves both changes.
        profiles.Gold += CurrentValue;
        CurrentValue = 0;

        ShowReward();
    }

    private int GetGoldRewardAmount()
    {
        return AdMgr.GetADGoldAmount() * 2;
    }

    private void ShowReward()
    { 
        MoreFlyingGameobject(coinModel, coinStartPos.position, 5, coinPos.position, .5f, 21, true);
        // Both methods are called by name after 0.5 seconds, so renaming either one breaks these
        // calls.
        Invoke("refreshAsset", 0.5f);
        Invoke("ShowNotFullAnim", 0.5f);
    }

    private void refreshAsset()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        // Only these two scene names refresh a top asset bar; in any other scene nothing is
        // refreshed.
        if (currentScene.name == "chooseLevelnewscene")
        {
            GameUIController.Instance.RefreshUserInfo();
        }
        else if (currentScene.name == "xh3_battleScene")
        {
            WinLosePaneCallBack.Instance.RefreshTopAssetBar();
        }
    }
}
