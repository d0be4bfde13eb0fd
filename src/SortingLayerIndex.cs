/// <summary>
/// 渲染顺序
/// </summary>
public enum SortingLayerIndex
{
    Mobs = 10
}
