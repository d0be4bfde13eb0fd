/*
 * Plain data holder pairing a character's upgrade levels and base stats with their current in-play
 * values; it has no behaviour.
 */
using UnityEngine;

public class CharState  {

    public CharID type;
    public int hpLevel;
    public int dmgLevel;
    public int effectLevel;
    public int maxHp;
    public int dmg;
    public int bulletAmount;
    public int effectRate;
    public int gzEnergyCost;
    public int spEnergyCost;

    public int curHP;
    public int curDmg;
    public int curBulletAmount;
    public int curEffectRate;

    public int curCriticalRate;
    public int curCriticalMultiplier;
    public int curGzEnergy;
    public int curSpEnergy;
}
