/*
 * Buff whose only action is calling BuffCharge on the target each tick; chargeDistance is not read
 * here.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AbilitySystem/buff/charge")]
public class BuffCharge : BuffTemplate
{

	public float chargeDistance;

	public override void OnAdd(BaseUnit target)
    {
		
    }

    public override void OnEffect(BaseUnit target)
    {
		target.BuffCharge ();
   
    }

    public override void OnRemove(BaseUnit target)
    {
        
    }
}
