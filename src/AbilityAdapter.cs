/// <summary>
/// Implements all four ISkill members explicitly as empty methods that do nothing.
/// </summary>
public class AbilityAdapter : ISkill
{
    void ISkill.cast()
    {

    }

    void ISkill.onCast()
    {

    }

    void ISkill.onFinished()
    {

    }

    void ISkill.preCast()
    {

    }
}
