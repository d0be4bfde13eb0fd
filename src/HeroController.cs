using UnityEngine;

/// <summary>
/// 英雄：血量、能量、发射
/// </summary>
public class HeroController : MonoBehaviour
{
    public static HeroController instance;

    public int hp;
    public int energy;
    public int maxEnergy;

    public void takeDamage(int damage, Transform from) { throw new System.NotImplementedException("issue 9"); }
    public void GetHeal(int amount) { throw new System.NotImplementedException("issue 10"); }
    public void GatherEnergy(int amount) { throw new System.NotImplementedException("issue 10"); }
    public void tryShoot() { throw new System.NotImplementedException("issue 9"); }
    public void tryGZ() { throw new System.NotImplementedException("issue 10"); }
    public void SetGZUseLeftText(int useLeft) { throw new System.NotImplementedException("issue 10"); }
    public void SetSpellUseLeftText(int useLeft) { throw new System.NotImplementedException("issue 10"); }
}
