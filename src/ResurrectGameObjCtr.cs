/*
 * Runs the revive offer after a lost battle. Start shows either the paid revive button or a grey
 * one, depending on whether diamonds suffice, wires the buttons, registers the first spell-tip and
 * skill-tip observers, and starts a five-second countdown. Paying 10 diamonds saves, notifies the
 * observers and confirms the revive. Closing, the Escape path or the countdown running out opens
 * the lose panel instead. Every path ends in Close, which clears the observers and destroys the
 * window.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using GameAnalyticsSDK;
using com.adjust.sdk;

public class ResurrectGameObjCtr : MonoBehaviour,IObservable
{
    public Button ResurrectBtn;

    public Button CloseBtn;
    public Button GrayButton;
    public Text diamond;

    public Text diamondGray;
    public DOTweenAnimation tweenAnimation;

    private WinLosePaneCallBack lose;

    public bool CanBuy
    {
        get { return TestGameManager.instance.IsDaimondEnoughToRevive(); }
    }

    /// <summary>
    /// Seconds before the offer lapses on its own and the lose panel opens.
    /// </summary>
    private float time = 5;

    private List<IObserver> observers=new List<IObserver>();

    
    // Use this for initialization
    void Awake ()
    {
        // FindObjectsOfTypeAll also returns inactive objects, so the lose panel is found even
        // while hidden. The one with PanelID 0 is taken, and a later match overwrites an earlier
        // one.
        WinLosePaneCallBack[] panes = Resources.FindObjectsOfTypeAll<WinLosePaneCallBack>();
        foreach(WinLosePaneCallBack pane in panes)
        {
            if(pane.PanelID == 0)
            {
                lose = pane;
            }
        }
    }

    void Start ()
    {
        // CanBuy is read only here, so the two buttons do not switch if diamonds change while the
        // window is open.
        ResurrectBtn.gameObject.SetActive(CanBuy);
        GrayButton.gameObject.SetActive(!CanBuy);

        diamondGray.text = (diamond.text = "10");
        ResurrectBtn.onClick.AddListener(()=> {

            Debug.LogFormat("<color=green>有钻石=={0}</color>", GameContext.Instance.GetUserProfiles().Diamond);

            GameAnalytics.NewDesignEvent("ClickDiamondRevive");

            // The cost is fixed at 10 diamonds, matching the "10" shown on both buttons. The
            // balance is saved before observers and the battle are told.
            GameContext.Instance.GetUserProfiles().Diamond -= 10;
            GameContext.Instance.SaveAll();

            Debug.LogFormat("<color=green>剩余钻石=={0}</color>", GameContext.Instance.GetUserProfiles().Diamond);

            // Observers hear of the purchase before the revive is confirmed.
            NotifyObservers();

            AdjustEvent gold = new AdjustEvent("9vrt8z");
            Adjust.trackEvent(gold);

            diamondGray.text = (diamond.text = "10");

            TestGameManager.instance.ConfirmRevive();

            BattlePauseButton.Instance.SetActive(true);

            lose.RefreshTopAssetBar();

            GameAnalytics.NewDesignEvent("FinishDiamondRevive");

            Close();

        });

        GrayButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play(AudioManager.ButtonClosed);
            GamePopOutTips.Instance.CreatTip(0);
            DoShake shake = base.GetComponentInChildren<DoShake>();
            shake.ShakeSelf();
        });


        CloseBtn.onClick.AddListener(()=> {
            lose.OpenLose().PopOutObjects();

            Close();

        });

        InitADButton();

        //方便链接
        BuySpellTips[] spellTips = Resources.FindObjectsOfTypeAll<BuySpellTips>();
        // The loop breaks after its first item, so only one BuySpellTips is registered, and below
        // only one BuySkillTips: whichever FindObjectsOfTypeAll lists first. None is registered if
        // the array is empty.
        foreach(BuySpellTips tips in spellTips)
        {
           
                AddObserver(tips);
                break;
            
        }

        BuySkillTips[] skillTips = Resources.FindObjectsOfTypeAll<BuySkillTips>();
        foreach (BuySkillTips tips in skillTips)
        {
           
                AddObserver(tips);
                break;
          
        }
                StartCoroutine(countTime());

    }
    private void InitADButton()
    {

    }
    public void EscapeKeyClose()
    {
        lose.OpenLose().PopOutObjects();
        Close();
    }
    public void Close()
    {

        // Destroying the GameObject also ends any coroutine running on it, so the countdown cannot
        // fire after Close.
        StopCoroutine("countTime");
        RemoveObserver();
        Destroy(this.gameObject);
    }
    // Update is called once per frame
    void Update()
    {
    }


    public void PlayScaleUp()
    {
        tweenAnimation.DOPlay();
    }

    IEnumerator countTime()
    {

        yield return new WaitForSeconds(time);
        lose.OpenLose().PopOutObjects();
        Close();
    }

    public void AddObserver(IObserver observer)
    {
        // observers is already set at construction, so this only matters if it was nulled. Add
        // does not check for duplicates.
        if (observers == null)
        {
            observers = new List<IObserver>();
        }
        observers.Add(observer);

    }
    public void RemoveObserver()
    {
        observers.Clear();
    }
    public void NotifyObservers()
    {
        foreach (IObserver observer in observers)
        {
            observer.OnNotify();
        }
    }



}
