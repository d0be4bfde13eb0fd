/*
 * Runs the role carousel. Left and Right step a static browse index through Roles, show the role
 * at that index, raise SwitchRoles, restyle the shared RoleButtonCtr and update the passive-skill
 * text. Awake starts the browse index from the profile's current role. The chosen role is kept
 * separately in PlayerPrefs under "LastSelectRoleID". The skill-book button opens the drop-down
 * menu and raises DisableRedPoint.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;


public class RolesManager : SolbeLor.Singleton<RolesManager>
{
    public RoleCtr[] Roles;
    public Button Left;
    public Button Right;
    public Button skillBook;
    [HideInInspector]
    public UnityEvent SwitchRoles = new UnityEvent();
    public UnityEvent DisableRedPoint;

    /// <summary>
    /// Browsed index. It is static, so every instance and RoleButtonCtr read the same value.
    /// </summary>
    private static int currentRoleID;

    private int currentSelectedID;

    public RoleButtonCtr ButtonCtr
    {
        get
        {
            // Looked up among the children on every access.
            return GetComponentInChildren<RoleButtonCtr>();
        }

    }

    public static int CurrentRoleID
    {
        get { return currentRoleID; }
        set { currentRoleID = value; }
    }


    public int CurrentSelectedID
    {
        get
        {
            // Each read reloads the saved value (default 0) and overwrites the field, so the field
            // only holds the result of the last read or write.
            return currentSelectedID = PlayerPrefs.GetInt("LastSelectRoleID", 0);
        }

        set
        {
            currentSelectedID = value;

            // Each write goes to three places: the field, GameContext.RecentlyUsedRole and
            // PlayerPrefs.
            GameContext.RecentlyUsedRole = currentSelectedID;
            
            PlayerPrefs.SetInt("LastSelectRoleID", currentSelectedID);
        }
    }

    private void Awake()
    {
        currentRoleID = GameContext.Instance.GetUserProfiles().curBullet;

    }

    void Start()
    {
        UpdateArrowButtons();

        // The index is decremented first and clamped afterwards; from index 1 it becomes 0 and
        // Left hides. Both branches run the same refresh, and CurrentRoleID is set before
        // SwitchRoles so listeners read the new index.
        Left.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play(19);
            currentRoleID--;

            // Moving left frees a step to the right, so Right is shown again here.
            Right.gameObject.SetActive(true);
            // UpdateArrowButtons runs before the clamp below, so arrow visibility is based on the
            // unclamped index.
            UpdateArrowButtons();
            if (currentRoleID <= 0)
            {
                currentRoleID = 0;
                CurrentRoleID = currentRoleID;
                SetRoleActive(currentRoleID);
                SwitchRoles.Invoke();
                SetCurRoleButton(currentRoleID);
                AfterSwitchRole();
            }
            else
            {
                SetRoleActive(currentRoleID);

                CurrentRoleID = currentRoleID;
                SwitchRoles.Invoke();
                SetCurRoleButton(currentRoleID);

                AfterSwitchRole();
            }
        });
        Right.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play(19);
            currentRoleID++;

            Left.gameObject.SetActive(true);
            UpdateArrowButtons();

            // Past the end the index is pulled back to Roles.Length - 1. With 5 roles, stepping
            // from 3 to 4 hides Right.
            if (currentRoleID >= Roles.Length)
            {
                currentRoleID = Roles.Length - 1;
                CurrentRoleID = currentRoleID;
                SetRoleActive(currentRoleID);
                SwitchRoles.Invoke();
                SetCurRoleButton(currentRoleID);

                AfterSwitchRole();
            }
            else
            {
                SetRoleActive(currentRoleID);

                CurrentRoleID = currentRoleID;
                SwitchRoles.Invoke();
                SetCurRoleButton(currentRoleID);

                AfterSwitchRole();
            }
        });

        skillBook.onClick.AddListener(() =>
        {

            FindObjectOfType<DropDownEffect>().DropMenu();

            DisableRedPoint.Invoke();

        });

        Init();

    }

    internal int getRoleLength()
    {
        return Roles.Length;
    }

    private void UpdateArrowButtons()
    {
        // This only hides arrows; showing them again is left to the opposite arrow's click
        // handler.
        if (currentRoleID <= 0)
        {
            Left.gameObject.SetActive(false);
        }
        else if (currentRoleID >= Roles.Length - 1)
        {
            Right.gameObject.SetActive(false);
        }
    }

    private void AfterSwitchRole()
    {
        FindObjectOfType<PassiveSkillTextCtr>().ShowText(currentRoleID);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Referesh()
    {
        Init();
    }
    private void Init()
    {
        SetRoleActive(CurrentRoleID);
        SetCurRoleButton(CurrentRoleID);
    }

    /// <summary>
    /// Moves the browse index without raising SwitchRoles, updating the arrows or changing the
    /// skill text.
    /// </summary>
    public void Jump2Role(int id)
    {
        currentRoleID = id;
        SetRoleActive(id);
        SetCurRoleButton(id);
    }
    /// <summary>
    /// Every role is given the focused id, so flagged roles out of focus also hide their shadows.
    /// </summary>
    private void SetRoleActive(int currentID)
    {
        for (int i = 0; i < Roles.Length; i++)
        {
            if (currentID == i)
            {
                Roles[i].SetActive(true, (RoleCtr.RoleID)currentID);
            }
            else
            {
                Roles[i].SetActive(false, (RoleCtr.RoleID)currentID);
            }
        }
    }

    private void SetCurRoleButton(int id)
    {
        // The last role gets dontShow after its own state is applied; with 5 roles, index 4 shows
        // no button.
        ButtonCtr.SetButtonAppearance(Roles[id].M_ButtonState);

        if (id >= Roles.Length - 1)
        {
            ButtonCtr.SetButtonAppearance(RoleCtr.ButtonState.dontShow);
        }
    }

}
