/*
 * Drives the action button under the role carousel for whichever role RolesManager is currently
 * showing. The button is made of four children (select, selected, buy and locked), and
 * SetButtonAppearance shows one of them for a given RoleCtr.ButtonState. Choosing a role marks it
 * selected, rewrites the other unlocked roles' states and tells GameContext which role to use.
 * Buying checks and deducts the price, then opens a GetNewRole panel that performs the unlock when
 * its event fires. Clicks also send analytics design events keyed by role index.
 */
using UnityEngine.Events;

using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using com.adjust.sdk;

public class RoleButtonCtr : MonoBehaviour
{

    public RolesManager rolesManager;
    public GameObject diamondNotEnough;
    public ChoosingAnimation choosingAnimation;
    internal Button select;
    internal GameObject selected;
    internal Button Buy;
    internal Button locked;
    public int NeedDiamond
    {
        // Price of the role currently browsed, not the one selected; it is looked up again on
        // every read.
        get { return rolesManager.Roles[RolesManager.CurrentRoleID].M_Unlockchar.price; }
    }
    private void Awake()
    {
        // Child order in the prefab is fixed: 0 select, 1 selected, 2 buy, 3 locked. Reordering
        // the children breaks every lookup here.
        select = transform.GetChild(0).transform.GetComponent<Button>();
        selected = transform.GetChild(1).gameObject;
        Buy = transform.GetChild(2).transform.GetComponent<Button>();
        locked = transform.GetChild(3).transform.GetComponent<Button>();
    }

    void Start()
    {

        select.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play(13);
            choosingAnimation.Play();
            // Indices follow RoleCtr.RoleID: 0 Arcane, 1 Fire, 2 Lightning, 3 Ice. Other indices
            // send no event.
            switch (RolesManager.CurrentRoleID)
            {
                case 0:
                    GameAnalytics.NewDesignEvent("ClickArcane");
                    break;
                case 1:
                    GameAnalytics.NewDesignEvent("ClickFire");
                    // For index 1 a rate prompt is opened. The profile flag is passed by
                    // reference, so the call can update it directly on the profile.
                    RateUsCtr.Instance.OpenOnce("Fire", ref GameContext.Instance.GetUserProfiles().isRateUsEverShowFire);
                    break;
                case 2:
                    GameAnalytics.NewDesignEvent("ClickThunder");
                    break;
                case 3:
                    Debug.Log("点击选择寒冰");
                    GameAnalytics.NewDesignEvent("ClickIce");
                    break;
            }
            // DoSelect updates this button at once; setChooseBtnState then records the choice
            // across the roles and in GameContext.
            DoSelect();
            setChooseBtnState();
        });


        Buy.onClick.AddListener(() =>
        {
            // Index 0 sends no buy-click event.
            switch (RolesManager.CurrentRoleID)
            {
                case 1:
                    GameAnalytics.NewDesignEvent("ClickBuyFireChar");
                    break;
                case 2:
                    GameAnalytics.NewDesignEvent("ClickBuyLightningChar");
                    break;
                case 3:
                    Debug.Log("点击购买寒冰");
                    GameAnalytics.NewDesignEvent("ClickBuyIceChar");
                    break;
            }
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            // NeedDiamond is read twice, once for the check and once for the deduction; both reads
            // use the same browsed role.
            if (CheckDiamondIsEnough(NeedDiamond))
            {
                // The price is taken off the profile's gold field through a ref; for example, 2000
                // gold and a price of 1500 leave 500. The unlock itself waits for the panel opened
                // below.
                Deducting(NeedDiamond, ref GameContext.Instance.GetUserProfiles().gold);
                GameUIController.Instance.RefreshUserInfo();
                // The finish events are sent as soon as the panel opens, before its GetNewRole
                // event unlocks the role.
                GetNewRole();
                switch (RolesManager.CurrentRoleID)
                {
                    case 1:
                        GameAnalytics.NewDesignEvent("FinishBuyFireChar");
                        break;
                    case 2:
                        GameAnalytics.NewDesignEvent("FinishBuyLightningChar");
                        break;
                    case 3:
                        Debug.Log("FinishBuyIceChar");
                        GameAnalytics.NewDesignEvent("FinishBuyIceChar");
                        break;
                }


            }


        });
        locked.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play(AudioManager.ButtonClosed);
            GamePopOutTips.Instance.CreatTip(8);
            DoShake shake = GetComponentInChildren<DoShake>();
            shake.ShakeSelf();
        });

    }

    public bool CheckDiamondIsEnough(int cost)
    {

        // Only the gold field is compared. A shortfall shows tip 1 and returns false, so no
        // deduction happens.
        if (GameContext.Instance.GetUserProfiles().gold < cost)
        {
            Debug.Log("金币不足");
            GamePopOutTips.Instance.CreatTip(1);

            return false;
        }
        else
        {
            return true;
        }

    }

    private static void Deducting(int cost, ref int diamond)
    {
        diamond -= cost;

        // A tracking event is sent with every deduction.
        AdjustEvent gold = new AdjustEvent("9vrt8z");
        Adjust.trackEvent(gold);
    }

    private void GetNewRole()
    {
        GameObject NewRolePanel = Instantiate(Resources.Load("Prefabs/GetNewRole"), GameObject.Find("Canvas").transform) as GameObject;
        GetNewRolePanel getNewRolePanel = NewRolePanel.GetComponent<GetNewRolePanel>();
        getNewRolePanel.DisplayNewRole(RolesManager.CurrentRoleID);
        // The role is unlocked and refreshed only when the panel raises GetNewRole. After that,
        // each PlayerAttributeContentCtr in the scene rebuilds its upgrade panel.
        getNewRolePanel.GetNewRole.AddListener(() =>
         {
             rolesManager.Roles[RolesManager.CurrentRoleID].M_Unlockchar.Unlock();
             rolesManager.Roles[RolesManager.CurrentRoleID].RefereshRole();

             foreach (var tab in GameUITool.FindObjectsInScene<PlayerAttributeContentCtr>())
             {
                 tab.RefreshUpgradePanel();
             }
         });
    }

    private void setChooseBtnState()
    {


        // The loop stops one short of Roles.Length, so the last entry is not touched; with 5
        // roles, only indices 0 to 3 are updated. Locked roles keep whatever state they had.
        for (int i = 0; i < rolesManager.getRoleLength() - 1; i++)
        {
            if (i == RolesManager.CurrentRoleID)
            {
                if (!rolesManager.Roles[i].IsLocked)
                {
                    rolesManager.Roles[i].M_ButtonState = RoleCtr.ButtonState.selected;
                }
            }
            else
            {
                if (!rolesManager.Roles[i].IsLocked)
                {
                    rolesManager.Roles[i].M_ButtonState = RoleCtr.ButtonState.choose;
                }
            }
        }
        // Setting CurrentSelectedID writes the choice to PlayerPrefs and to
        // GameContext.RecentlyUsedRole.
        rolesManager.CurrentSelectedID = RolesManager.CurrentRoleID;
        // Indices outside 0 to 3 select nothing in GameContext.
        switch (rolesManager.CurrentSelectedID)
        {
            case 0:
                GameContext.Instance.SelectArcane();
                break;

            case 1:
                GameContext.Instance.SelectFire();
                break;
            case 2:
                GameContext.Instance.SelectLightning();
                break;
            case 3:
                GameContext.Instance.SelectHanBing();
                break;
        }


    }


    private void DoSelect()
    {

        // Shows only the selected marker; the locked button is left as it was.
        GameUITool.SetActive(true, selected);
        GameUITool.SetActive(false, Buy.gameObject, select.gameObject);

    }

    public void SetButtonAppearance(RoleCtr.ButtonState buttonState)
    {
        // Each state shows exactly one child and hides the rest. dontShow hides all four, and any
        // other value leaves them unchanged.
        switch (buttonState)
        {
            case RoleCtr.ButtonState.selected:
                GameUITool.SetActive(true, selected.gameObject);
                GameUITool.SetActive(false, select.gameObject, Buy.gameObject, locked.gameObject);
                break;
            case RoleCtr.ButtonState.choose:
                GameUITool.SetActive(true, select.gameObject);
                GameUITool.SetActive(false, selected.gameObject, Buy.gameObject, locked.gameObject);
                break;
            case RoleCtr.ButtonState.unlockNow:
                GameUITool.SetActive(true, Buy.gameObject);
                GameUITool.SetActive(false, selected.gameObject, select.gameObject, locked.gameObject);
                break;
            case RoleCtr.ButtonState.locked:
                GameUITool.SetActive(true, locked.gameObject);
                GameUITool.SetActive(false, selected.gameObject, select.gameObject, Buy.gameObject);

                break;
            case RoleCtr.ButtonState.dontShow:
                GameUITool.SetActive(false, locked.gameObject);
                GameUITool.SetActive(false, selected.gameObject, select.gameObject, Buy.gameObject);

                break;
            default:
                break;
        }

    }

}
