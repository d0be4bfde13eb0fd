/*
 * Represents one role in the carousel. Its unlock data comes from GameContext by the role's enum
 * index on every access. IsFireOrLigting marks roles that can be locked and bought; roles without
 * it never count as locked. Init shows the role, or its shadow and unlock conditions, prints the
 * price, and sets buttonState, which RoleButtonCtr and RolesManager read to style the shared
 * button. RefereshRole reruns Init and then asks RolesManager to refresh the carousel.
 */
using UnityEngine.UI;
using UnityEngine;

public class RoleCtr : MonoBehaviour
{

    public RoleID m_RoleID;

    private ButtonState buttonState;


    public bool IsFireOrLigting;
    /// <summary>
    /// Found in the scene on every access rather than cached.
    /// </summary>
    RolesManager rolesManager { get { return GameUITool.FindObjectInScene<RolesManager>(); } }


    [Space]
    [HideWhenFalse("IsFireOrLigting")]
    public GameObject blackShadow;//黑影
    public GameObject ActivedRole;
    [HideWhenFalse("IsFireOrLigting")]
    public Text unlockRoleDiamondCost;
    [HideWhenFalse("IsFireOrLigting")]
    public GameObject UnlockConditions;

    public ButtonState M_ButtonState
    {
        get { return buttonState; }
        set { buttonState = value; }
    }

    /// <summary>
    /// Fetched anew on every read, so unlock changes in GameContext show up without resetting this
    /// role.
    /// </summary>
    public UnlockChar M_Unlockchar
    {
        get
        {
            return GameContext.Instance.SwitchUnlockChar((int)m_RoleID);
        }
    }

    public bool IsLocked
    {
        get
        {
            // Roles without the flag return false here, whatever their unlock data says.
            if (IsFireOrLigting && !M_Unlockchar.isUnlocked)
            {
                return true;
            }
            return false;
        }
    }



    public int CurrentLevelV
    {

        get { return M_Unlockchar.curLevel; }

    }
    public int NeededLevelV
    {
        get { return M_Unlockchar.level; }

    }
    public int CurrentStarlV
    {
        get { return M_Unlockchar.curStar; }

    }
    public int NeededStarV
    {
        get { return M_Unlockchar.star; }
    }

    public bool LevelCheckPassed
    {
        get
        {
            UnlockChar unlock = GameContext.Instance.SwitchUnlockChar((int)m_RoleID);
            return unlock.levelCheck;
        }
    }


    public bool StarCheckPassed
    {
        get
        {
            UnlockChar unlock = GameContext.Instance.SwitchUnlockChar((int)m_RoleID);
            return unlock.starCheck;
        }
    }
    /// <summary>
    /// RolesManager casts Roles array indices to this enum, so the order here must match the order
    /// of the Roles array.
    /// </summary>
    public enum RoleID
    {
        Arcane,
        Fire,
        Lighting,
        Ice,
        CommingSoon

    }
    public enum ButtonState
    {
        selected,
        choose,
        unlockNow,
        locked,
        dontShow
    }

    /// <summary>
    /// Equal to IsFireOrLigting.
    /// </summary>
    public bool IsEnableToBuy
    {
        get
        {
            if (IsFireOrLigting)
            {
                      return true;
         }
            return false;
        }
    }
    
    void Start ()
    {
        Init();
    }
	
	void Update () {

    }

    public void RefereshRole()
    {
        Init();
        rolesManager.Referesh();
    }

    private void Init()
    {

        if (IsFireOrLigting)
        {
            ActivedRole.SetActive(!IsLocked);
            blackShadow.SetActive(IsLocked);
            UnlockConditions.SetActive(IsLocked);
            // The price text gets a space after its first digit; for example, 1500 becomes "1 500"
            // and 20 becomes "2 0".
            if (IsEnableToBuy)
                unlockRoleDiamondCost.text = M_Unlockchar.price.ToString().Insert(1, " ");
        }
        SetButtonState();


    }
    private void SetButtonState()
    {
        RolesManager rolesMng = GameUITool.FindObjectInScene<RolesManager>();
        if (IsFireOrLigting)
        {
            // A locked role gets unlockNow whether or not it is buyable.
            if (IsLocked)
            {
                if (IsEnableToBuy)
                {
                    buttonState = ButtonState.unlockNow;
                }
                else
                {
                    buttonState = ButtonState.unlockNow;

                }
            }
            else
            {
                // Unlocked flagged roles compare their own id with the saved selection read
                // through RolesManager.
                if (rolesMng.CurrentSelectedID == (int)m_RoleID)
                {
                    buttonState = ButtonState.selected;
                }
                else
                {
                    buttonState = ButtonState.choose;
                }
            }
        }
        else
        {
            // Unflagged roles count as selected only when the saved id is 0.
            if (rolesMng.CurrentSelectedID == 0)
            {
                buttonState = ButtonState.selected;
            }
            else
            {
                buttonState = ButtonState.choose;
            }
        }



    }
    private void SetRoleState()
    {

    }
    void DoSelect()
    {

        RolesManager rolesManager = FindObjectOfType<RolesManager>();

        rolesManager.CurrentSelectedID = (int)m_RoleID;

        M_ButtonState = ButtonState.selected;


    }

    /// <summary>
    /// Shows this role only when active is true. Shadows are always hidden, and the focused flagged role
    /// is forced active.
    /// </summary>
    internal void SetActive(bool active, RoleID id)
    {

        // Child 0 is shown or hidden together with ActivedRole.
        transform.GetChild(0).gameObject.SetActive(active);

        GameUITool.SetActive(active, ActivedRole);

        // For a locked flagged role in focus, this leaves ActivedRole on and blackShadow off,
        // unlike Init.
        if (IsFireOrLigting)
        {
            if (id != m_RoleID)
            {
                blackShadow.SetActive(false);
            }
            else
            {
                blackShadow.SetActive(false);
                ActivedRole.SetActive(true);
            }
        }


    }
}
