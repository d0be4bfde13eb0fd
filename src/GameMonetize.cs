using UnityEngine;

/// <summary>
/// 游戏货货币系统
/// </summary>
public class GameMonetize : MonoBehaviour
{
    /// <summary>
    /// 当前体力
    /// </summary>
    public int currentStamina;
    /// <summary>
    /// 钻石
    /// </summary>
    public int diamond;

    /// <summary>
    /// 金币
    /// </summary>
    public int gold;

    /// <summary>
    /// 魔法石
    /// </summary>
    public int magicStone;

    /// <summary>
    /// 最大体力
    /// </summary>
    public int maxStamina;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
