/// <summary>
/// 技能施放的步骤
/// </summary>
public interface ISkill
{
    void preCast();
    void cast();
    void onCast();
    void onFinished();
}
