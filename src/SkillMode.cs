/// <summary>
/// 法术模式：点一下战场施放法术
/// </summary>
public class SkillMode
{
    /// <summary>
    /// Which skill this mode casts; set once by the constructor.
    /// </summary>
    public int skillIndex;

    public SkillMode(int skillIndex)
    {
        this.skillIndex = skillIndex;
    }
}
