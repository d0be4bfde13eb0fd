/// <summary>
/// 按钮动画
/// </summary>
public enum ButtonAnimation
{
    Vibration,
    MouseDown
}
