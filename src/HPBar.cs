using UnityEngine;

/// <summary>
/// 怪物血条
/// </summary>
public class HPBar : MonoBehaviour
{
    public int MaxValue
    {
        get { throw new System.NotImplementedException("issue 9"); }
        set { throw new System.NotImplementedException("issue 9"); }
    }

    public int CurrentValue
    {
        get { throw new System.NotImplementedException("issue 9"); }
        set { throw new System.NotImplementedException("issue 9"); }
    }
}
