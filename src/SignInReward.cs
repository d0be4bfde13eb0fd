using UnityEngine;

/// <summary>
/// Reward data for one sign-in day, created as an asset from the editor menu.
/// </summary>
[CreateAssetMenu(menuName = ("签到奖励项"))]
public class SignInReward : ScriptableObject
{
    public string name_;//显示的名字
    public string desc;//签到描述
    public int diamondReward;//钻石奖励
    public int goldReward;//金币奖励
    public int starminaReward;//体力
    public int magicStoneReward;//魔法石奖励
    public Sprite graphic;//显示的icon
}
