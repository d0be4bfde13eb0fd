/// <summary>
/// 语言；与 LanguageIDRecord.LanguageID 的前三个值对应
/// </summary>
public enum Language
{
    En = 0,
    Zh = 1,
    Fan = 2
}
