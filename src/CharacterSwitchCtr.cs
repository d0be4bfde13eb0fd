/*
 * Swaps the role view for a coming-soon placeholder when browsing past the last available role,
 * and back again. Left and right presses are counted separately, and each press resets the other
 * direction's count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CharacterSwitchCtr : MonoBehaviour
{
    [System.Serializable]
    public struct CharacterInGame
    {
        public GameObject[] role;
        public GameObject button;
        public GameObject skills;
    }

    public CharacterInGame objs;
    int rightClickTimes, leftClickTimes;

    public GameObject comingSoon;

    public void SwitchToComingSoon()
    {
        comingSoon.gameObject.SetActive(true);
        // Expects role to hold at least three entries, since indexes 0 to 2 are read directly.
        GameUITool.SetActive(false, objs.role[0], objs.role[1], objs.role[2], objs.button, objs.skills);
    }

    public void SwitchToNormalCharacter()
    {
        comingSoon.gameObject.SetActive(false);
        GameUITool.SetActive(true, objs.role[0], objs.role[1], objs.role[2], objs.button, objs.skills);
    }

    public void CountClickRightTimes(int curID)
    {
        rightClickTimes++;
        leftClickTimes = 0;

        // Logs RolesManager.CurrentRoleID, not the curID passed in.
        Debug.Log(RolesManager.CurrentRoleID);

        // Ids 0 to 2 keep the normal view; 3 or more switch to coming soon.
        if (curID > 2)
        {
            SwitchToComingSoon();
        }
    }

    public void CountClickLeftTimes(int curID)
    {
        leftClickTimes++;
        rightClickTimes = 0;

        Debug.Log(RolesManager.CurrentRoleID);

        // Going left back from a coming-soon id to id 2 restores the normal view.
        if (curID == 2)
        {
            SwitchToNormalCharacter();
        }
    }
    // Use this for initialization
    void Start()
    {
        comingSoon.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
