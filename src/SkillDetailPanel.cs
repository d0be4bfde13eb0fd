using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Skill detail panel with level, name and description text fields.
/// </summary>
public class SkillDetailPanel : MonoBehaviour
{
    public Text lv;
    public Text skillName;
    public Text skillDesc;


    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }

    internal void Init(UpgradeSkillItem upgradeSkillItem)
    {
    }
}
