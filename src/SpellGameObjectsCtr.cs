/*
 * Sets up one skill slot: it shows the unlocked or locked look, spawns short-lived spell effects,
 * and makes its button spend energy through a GridAnimationCtr found among its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellGameObjectsCtr : MonoBehaviour
{
    public GameObject UnlockedSkill;
    public GameObject lockedSkill;
    public GameObject SpellEffectPrefab;
    public Transform SpellEffectPrefabParent;
    public Button ActiveSkillBtn;
    
    private GridAnimationCtr GridAnimationCtr;

    /// <summary>
    /// Both flags are constants, so the slot always shows as unlocked and every click reaches
    /// CostEnergy.
    /// </summary>
    public bool CanActiveThisSkill => true;
    public bool IsLock => false;

    private void InitObjects()
    {
        UnlockedSkill.SetActive(!IsLock);
        lockedSkill.SetActive(IsLock);
    }

    public void CreatAddSpellEffect()
    {
        GameObject copy = Object.Instantiate(SpellEffectPrefab, SpellEffectPrefabParent);
        // Each copy is removed half a second after it is created.
        Destroy(copy, 0.5f);
    }

    private void Awake()
    {
        GridAnimationCtr = transform.GetComponentInChildren<GridAnimationCtr>();
    }

    private void Start()
    {
        InitObjects();

        ActiveSkillBtn.onClick.AddListener(() =>
        {
            if (CanActiveThisSkill)
            {
                GridAnimationCtr.CostEnergy();
            }
        });
    }

    private void Update()
    {
    }
}
