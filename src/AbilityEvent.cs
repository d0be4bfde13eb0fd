/*
 * Base asset for an ability effect: triggers call the BaseUnit overload, which every subclass must
 * implement, or the StubUnit overload, which does nothing unless overridden.
 */
using UnityEngine;

/*
	* Ability模块的接口，不同的游戏的单位有不同的受技能影响的事件
	* 在监听器外继续扩展这些类的功能，订阅不同的技能事件
    * 新建Scriptableobject， 从这里继承，把对应的回调（技能作用于unit或stubunit后，unit或stubunit会在某个场合调用的。需要在那些对应的场合加入回调）
    *把回调实现了
    */


public abstract class AbilityEvent : ScriptableObject {

    public abstract void OnEventTriggered(BaseUnit target);
    public virtual void OnEventTriggered(StubUnit stubTarget) { }
}
