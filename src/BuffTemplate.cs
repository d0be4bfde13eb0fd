/*
 * Base asset for buffs. It holds the type, effect names and TTL that BuffEntity reads, and
 * declares the hooks BuffEntity calls on add, on each tick and on removal.
 */
using UnityEngine;

public abstract class BuffTemplate : ScriptableObject {
    public enum BuffType { DMG, TRA, SHD };

    public BuffType type;

    public string buffName = "buff1";
    public string effectName;
    public string endEffectName;
    public int TTL = 2;

    protected BuffTemplate() { }

    public abstract
    void OnAdd(BaseUnit target);
    public abstract
    void OnRemove(BaseUnit target);
    public abstract
    void OnEffect(BaseUnit target);

    public virtual
    void OnHit(BaseUnit target) { }
}
