using UnityEngine;

public class PassiveSkillTextCtr : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        ShowText(RolesManager.CurrentRoleID);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Child index equals role id: only child id is shown and the rest are hidden. An id outside 0
    /// to childCount-1 hides all.
    /// </summary>
    public void ShowText(int id)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == id)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
