using UnityEngine;

/// <summary>
/// 法师怪的技能
/// </summary>
public class MobSkill : MonoBehaviour
{
    public MagicianUnit owner;

    public void Cast(Vector3 position)
    {
        throw new System.NotImplementedException("issue 9");
    }
}
