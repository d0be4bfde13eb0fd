/*
 * Creatable asset holding six GameObject references: plain, Ultra and Active variants for arcane
 * and for fire.
 */
using UnityEngine;

//创建
[CreateAssetMenu(menuName = "AbilitySystem/创建技能配置")]
public class AbilityDataObjects : ScriptableObject {
    public GameObject arcane;

    public GameObject arcaneUltra;

    public GameObject arcaneActive;

    public GameObject fire;

    public GameObject fireUltra;

    public GameObject fireActive;


}
