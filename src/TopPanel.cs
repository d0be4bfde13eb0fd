/*
 * Serializable groups of inspector references for the top bar: each currency gets its button and
 * number text, plus the ready panel's stamina text and the bar's root object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面顶部：体力、金币、钻石
/// </summary>
[Serializable]
public class TopPanel
{
    [Serializable]
    public class Hp
    {
        public Button button;
        public Text HpNum;
    }

    [Serializable]
    public class Coin
    {
        public Button button;
        public Text CoinNum;
    }

    [Serializable]
    public class Diamond
    {
        public Button button;
        public Text DiamondNum;
    }

    public Hp hp;
    public Coin coin;
    public Diamond diamond;
    public Text readyPanleStamina;
    public GameObject TopPanelGameobject;
}
