/*
 * Holds the text fields the victory panel fills with each reward amount.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 胜利面板的奖励明细
/// </summary>
public class AwardDetail : MonoBehaviour
{
    public Text diamond;
    public Text coin;
    public Text book;
    public Text greenStone;
    public Text yellowStone;
    public Text purpleStone;
}
