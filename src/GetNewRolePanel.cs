/*
 * Shows the reward panel for a newly unlocked role. Start plays a sound and wires the first child
 * button to hide child 0, invoke GetNewRole and hide all three role objects. DisplayNewRole
 * activates the object for the given role ID; for the fire and lightning roles it also wires
 * go2Use to close the panel, jump to that role through GameUIController and invoke GetNewRole.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GetNewRolePanel : MonoBehaviour
{
    Button btn;

    [SerializeField]
    Button go2Use;

    /// <summary>
    /// 显示的新角色
    /// </summary>
    public GameObject FireRole;
    public GameObject LightingRole;
    public GameObject IceRole;


    public UnityEvent GetNewRole;

    private void Awake()
    {
        // GetComponentInChildren returns the first Button in hierarchy order, checking this object
        // before its children.
        btn = GetComponentInChildren<Button>();
    }

    // Use this for initialization
    void Start()
    {
        AudioManager.Instance.Play(AssetType.Barrier_Disable);
        btn.onClick.AddListener(() =>
        {
            transform.GetChild(0).gameObject.SetActive(false);

            if (GetNewRole != null)
            {
                GetNewRole.Invoke();
            }
            GameUITool.SetActive(false, FireRole, LightingRole, IceRole);
        });
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 新解锁的角色ID 方便一些操作
    /// </summary>
    public int NewRoleID
    {
        get
        {
            // Always returns 1, whichever role was displayed.
            return 1;
        }
    }
    /// <summary>
    /// 显示新角色
    /// </summary>
    /// <param name="id"></param>
    internal void DisplayNewRole(int id)
    {
        switch (id)
        {
            case (int)SpecialCreatureID.FireKing:
                FireRole.SetActive(true);
                // The fire listener is added without clearing earlier ones, so each call for this
                // role adds another.
                go2Use.onClick.AddListener(() =>
                {
                    transform.GetChild(0).gameObject.SetActive(false);
                    GameUITool.SetActive(false, FireRole, LightingRole);
                    Debug.Log("跳转到火焰");
                    GameUIController.Instance.Jump2FireRole(); //执行跳转
					if (GetNewRole != null){

						GetNewRole.Invoke();
					}
                });
                break;
            case (int)SpecialCreatureID.LightningKing:
                LightingRole.SetActive(true);
				// Sets LightningEnable to 2 on the packageInTurnMgr found in the scene, inactive
				// ones included.
				GameUITool.FindObjectInScene<packageInTurnMgr>().LightningEnable=2;
                go2Use.onClick.RemoveAllListeners(); //清除监听，避免调用火焰的事件回调
                go2Use.onClick.AddListener(() =>
                {
                    transform.GetChild(0).gameObject.SetActive(false);
                    GameUITool.SetActive(false, FireRole, LightingRole);
                    Debug.Log("跳转到雷电");
                    GameUIController.Instance.Jump2LightningRole(); //执行跳转
					if (GetNewRole != null){
						GetNewRole.Invoke();
					}
                });
                break;
            case (int)SpecialCreatureID.IceQueen:
                // The ice role only activates its object; go2Use keeps whatever listeners it
                // already had.
                IceRole.SetActive(true);
                break;
        }
    }
}
