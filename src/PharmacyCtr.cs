/*
 * Runs one potion slot in the pharmacy UI as a small state machine. setState stores the state and
 * calls InitState. InitState first runs the virtual SetValue hook so a subclass can load remaining
 * and add_bonus, then sets which widgets are visible, plays the Spine animation and writes the two
 * text fields. Choose marks the slot as chosen when it has stock and otherwise hands off to the
 * virtual Buy. getUnit reads the potion unit from the shared CombatItemManager, picked by the
 * slot's concrete subclass.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class PharmacyCtr : MonoBehaviour {
    /// <summary>
    /// Locked shows the chain lock, Unlock shows the buy button or the bubble, and HasChoosed marks
    /// the potion as picked; None matches no case in SetAnimation, so the current animation is left
    /// as it is.
    /// </summary>
    public enum PharmacyState
    {
        None=0,
        Locked,
        Unlock,
        HasChoosed
    }
    [SerializeField] protected PharmacyManager pharmacyManager;
    [SerializeField] public int ID;

    [System.Serializable]
    public struct ControlUnits
    {
        [Header("描述")]
        public GameObject desc;

        [Header("加成")]
        public Text bonus;

        [Header("购买按钮")]
        public Button add;

        [Header("气泡")]
        public GameObject bubble;

        [Header("剩余")]
        public Text repoNum;
    }
    public ControlUnits controlUnits = new ControlUnits();

    private CombatItemManager itemInfo;
    protected PharmacyState pharmacyState;
    [SerializeField] private SkeletonGraphic pharmacyAnima;
    [SpineAnimation]
    public string hover;
    [SpineAnimation]
    public string ClickMe;
    [SpineAnimation]
    public string HasChoosed;
    [SerializeField] private PharmacyLockCtr chainLock;

    /// <summary>
    /// Subclasses fill both values in SetValue; remaining also decides whether the slot shows the
    /// buy button or the bubble.
    /// </summary>
    protected int add_bonus;
    protected int remaining;

    public virtual void Start()
    {
        // Subclasses pick the starting state by overriding getState; the base class returns
        // Locked.
        setState(getState());
    }
    /// <summary>
    /// Runs first in InitState so derived slots can set remaining and add_bonus before the UI and
    /// text read them; gift is passed through unchanged from setState.
    /// </summary>
    public virtual void SetValue(int gift = 0)
    {
    }
    public void setState(PharmacyState pharmacyState,int gift = 0)
    {
        this.pharmacyState = pharmacyState;
        InitState(gift);
    }

     /// <summary>
     /// The order matters: SetValue must run before SetUiDisplay and SetDataDisPlay, because both
     /// read remaining.
     /// </summary>
     public void InitState(int gift = 0)
    {
        SetValue(gift);
        //刷新界面显示
        SetUiDisplay();
        //刷新动画
        SetAnimation();
        //刷新数据显示
        SetDataDisPlay();
    }

    private void SetAnimation()
    {
        // HasChoosed plays ClickMe once and queues a looping HasChoosed on track 0 with a 0.3
        // second delay; Locked and Unlock both loop hover.
        switch (pharmacyState)
        {
            case PharmacyState.Locked:
                pharmacyAnima.AnimationState.SetAnimation(0, hover, true);
                break;
            case PharmacyState.Unlock:
                pharmacyAnima.AnimationState.SetAnimation(0, hover, true);
                break;
            case PharmacyState.HasChoosed:
                pharmacyAnima.AnimationState.SetAnimation(0, ClickMe, false);
                pharmacyAnima.AnimationState.AddAnimation(0,HasChoosed,true,0.3f);
                break;
        }
    }

    // 根据状态控制界面ui显隐
    private void SetUiDisplay()
    {
        if (pharmacyState==PharmacyState.Locked)
        {
            GameUITool.SetActive(false, controlUnits.add.gameObject, controlUnits.bubble);
            chainLock.gameObject.SetActive(true);
        }
        else
        {
            // Both widgets are switched on first, then the stock count picks one: with remaining 0
            // the buy button stays and the bubble hides, with remaining 3 the bubble stays and the
            // button hides.
            GameUITool.SetActive(true, controlUnits.add.gameObject, controlUnits.bubble);   
            chainLock.gameObject.SetActive(false);
            if (!IsEnoughPharmacy())
            {
                controlUnits.add.gameObject.SetActive(true);
                controlUnits.bubble.SetActive(false);
            }
            else
            {
                controlUnits.add.gameObject.SetActive(false);
                controlUnits.bubble.SetActive(true);
            }
        }
        // The description is hidden on every refresh, so Choose has to show it again after its
        // setState call.
        controlUnits.desc.SetActive(false);
    }

    //设置button数据
    public virtual void SetDataDisPlay()
    {
        controlUnits.repoNum.text = remaining.ToString();
        controlUnits.bonus.text = add_bonus.ToString();
    }

    [ContextMenu("播放开锁动画")]
    public void playUnlock()
    {
        chainLock.PlayOpenLock();
    }

    //购买药水
    public virtual void Buy()
    {
        
    }

    //选择药水
    public virtual void Choose()
    {
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        // A slot that is already chosen ignores the click apart from the sound.
        if (pharmacyState != PharmacyState.HasChoosed)
        {
            if (IsEnoughPharmacy())
            {
                setState(PharmacyState.HasChoosed);
                controlUnits.desc.SetActive(true);
            }
            else
            {
                // With no stock the state stays the same: the click animation returns to the hover
                // loop and Buy is called.
                pharmacyAnima.AnimationState.SetAnimation(0, ClickMe,false);
                pharmacyAnima.AnimationState.AddAnimation(0,hover,true,0.3f);
                Debug.Log("没有足够的药剂");
                Buy();
            }
        }
    }

    private bool IsEnoughPharmacy()
    {
        // Zero and negative counts both count as empty.
        if (remaining <= 0)
        {
            return false;
        }
        return true;
    }

    public virtual void recoverState()
    {
        // A chosen slot goes back to Unlock, and a locked slot stays locked.
        if(pharmacyState != PharmacyState.Locked)
        {
            setState(PharmacyState.Unlock);
        }
    }

    public virtual PharmacyState getState()
    {
        return PharmacyState.Locked;
    }

    //购买之后状态变化
    public virtual void afterPurchase()
    {
        // Unlike recoverState, this sets Unlock from any state, Locked included.
        setState(PharmacyState.Unlock);
    }

    public PharmacyManager getPharmacyManager()
    {
        return pharmacyManager;
    }

    public virtual CombatItemManager getCombatItems()
    {
        // UnityEngine.Object's bool conversion treats a null or destroyed itemInfo as false, and
        // the code then falls back to the first CombatItemManager found in the scene.
        return itemInfo ? itemInfo : GameUITool.FindObjectsInScene<CombatItemManager>()[0];
    }

    internal int getUnit(PharmacyCtr pharmacyCtr)
    {
        int unit = -1;
        // The checks use the slot's runtime type, and a subclass that matches none of them gets
        // -1.
        if(pharmacyCtr is YellowPharmacyCtr)
        {
            unit = getCombatItems().luckyPotionSetting.unit;
        }else if(pharmacyCtr is RedPharmacy)
        {
            unit = getCombatItems().damagePotionSetting.unit;
        }else if(pharmacyCtr is GreenPharmacy) 
        {
            unit = getCombatItems().magicPotionSetting.unit;
        }
        return unit;
    }
}
