/// <summary>
/// 设置面板的音效编号
/// </summary>
public enum SFX
{
    Button = 0,
    ButtonOnOff = 1
}
