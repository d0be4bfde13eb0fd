/// <summary>
/// Supplies the starting text parameter from roleCtr: type 0 gives current/needed level, type 1
/// gives current/needed stars (e.g. "3/5"), and any other type gives null.
/// </summary>
public class ControlTextDisplay : ITextFormatter
{
    public RoleCtr roleCtr;
    public int type;//0:level  1:star
    public override object GetParameterAtStart()
    {
        switch (type)
        {
            case 0:
                return roleCtr.CurrentLevelV.ToString() + "/" + roleCtr.NeededLevelV.ToString();
            case 1:
                return roleCtr.CurrentStarlV.ToString() + "/" + roleCtr.NeededStarV.ToString();
        }
        return null;
    }

}
