/// <summary>
/// 文字参数会在显示后变化的格式化器
/// </summary>
public interface ITextFormatterDynamic
{
}
