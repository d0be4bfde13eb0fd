/// <summary>
/// 文字设置
/// </summary>
public class TextConfig
{
}
