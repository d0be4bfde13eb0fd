/*
 * Helpers for a fair random bool and for a point on a quadratic Bézier curve.
 */
using UnityEngine;

/// <summary>
/// 小工具
/// </summary>
public static class AlneLinUtils
{
    public static bool RandomBool()
    {
        // The integer Range excludes its max, so it returns 0 or 1 with equal odds.
        return Random.Range(0, 2) == 1;
    }

    /// <summary>
    /// 贝塞尔曲线上 t 处的点（起点、控制点、终点）
    /// </summary>
    public static Vector3 CalculateQuadraticBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float u = 1 - t;
        return u * u * p0 + 2 * u * t * p1 + t * t * p2;
    }
}
