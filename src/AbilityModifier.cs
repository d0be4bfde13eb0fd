/*
 * Base asset for one change to a SimpleSkill; AbilityPatch.ApplyModifers calls OnActive on each
 * non-null modifier it holds.
 */
using UnityEngine;


public abstract class AbilityModifier : ScriptableObject 
{
    public abstract void OnActive(SimpleSkill ability);
}
