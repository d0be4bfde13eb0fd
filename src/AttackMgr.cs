using UnityEngine;

/// <summary>
/// Holds the current attack type; switchAttackType only records it.
/// </summary>
public class AttackMgr : MonoBehaviour
{

    public enum AttackType
    {
        normal,
        overload
    }
    AttackType curAttackType = AttackType.normal;

    public void switchAttackType(AttackType toType)
    {
        curAttackType = toType;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
