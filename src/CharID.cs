/// <summary>
/// 角色；由角色序号强转而来，顺序固定
/// </summary>
public enum CharID
{
    AO_SHU = 0,
    HUO_YAN = 1,
    LEI_DIAN = 2,
    HAN_BING = 3
}
