using UnityEngine;

/// <summary>
/// 标记：渐显界面时跳过这张图片
/// </summary>
public class IgnoreThisImage : MonoBehaviour
{
}
