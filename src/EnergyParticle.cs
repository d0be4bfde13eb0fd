/*
 * Moves a pooled particle along a quadratic Bezier curve, one step per frame. The curve runs from
 * a start point, through a random control point near it, to a target. After segment frames the
 * particle despawns to the sfxPool, gives energy to the hero and plays an effect at the target.
 */
using UnityEngine;

public class EnergyParticle : MonoBehaviour {

    public int energy = 5;
    public int segment = 160;
    public float random = 3.5f;

    private Vector3 startPoint;
    private Vector3 controlPoint;
    private Transform endTran;
    private Vector3 endPoint;

    int segmentCount = 1;

    private Vector3 curPoint;

    public void Init(Vector3 from, Transform to)
    {
        transform.position = from;

        segmentCount = 1;
        startPoint = from;
        Vector3 controlOffset = Random.insideUnitCircle * random;
        controlPoint = from + controlOffset;
        endTran = to;
        // The end point is taken once here, so a target that moves is not followed.
        endPoint = to.position;

        startPoint.z = 0;
        controlPoint.z = 0;


        gameObject.SetActive(true);
    }

    void Update()
    {
        endPoint.z = 0;
        curPoint = CalcCurrentPoint();
        transform.position = curPoint;

        if (++segmentCount > segment)
        {
            PathologicalGames.PoolManager.Pools["sfxPool"].Despawn(transform);
            HeroController.instance.GatherEnergy(energy);
            HitEffectManager.instance.PlayEnergyParticle(endTran);
           
        }
    }

    private Vector3 CalcCurrentPoint()
    {
        return AlneLinUtils.CalculateQuadraticBezierPoint((float)segmentCount / segment, startPoint, controlPoint, endPoint);
    }
}
