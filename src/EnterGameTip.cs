/*
 * Controls one star row of a level-start tip. The SetBg_Spot_Star overloads decide whether row
 * orderid is lit or dark, from a star score or from one bool per row. The star score comes either
 * from an array indexed by the current level or as a single value. LightSprite then swaps the star
 * and text objects and the background and spot sprites. GetParameterAtStart gives the text
 * formatter the needed kill count for orderID 2 and the level HP requirement for orderID 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnterGameTip : ITextFormatter {
    /// <summary>
    /// Row number used by GetParameterAtStart; the SetBg_Spot_Star overloads take their own orderid
    /// instead.
    /// </summary>
    public int orderID;
    #region -----------------外部资源-----------------
    [Header("外部资源")]
    public Sprite sprite_LightSpot;
    public Sprite sprite_DarkSpot;
    public Sprite sprite_LightBg;
    public Sprite sprite_DarkBg;
    public Sprite sprite_LightStar;
    public Sprite sprite_DarkStar;
    #endregion

    [Header("引用")]
    public Image tick;
    public GameObject lightStar;
    public GameObject darkStar;
    public GameObject lightText;
    public GameObject darkText;
    public Image Spot;
    public Image Bg;
    /// <summary>
    /// Set only by ChangeLanguage and not read in this class.
    /// </summary>
    public string lan;
    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

    }

    private void InitItemInfo()
    {
    }

    /// <summary>
    /// Row n lights when the star score reaches n: row 1 at 1 or more, row 2 at 2 or more, row 3 at
    /// 3. E.g. a score of 2 lights rows 1 and 2 and darkens row 3. Scores -1 and 0 count as none. A
    /// score outside -1 to 3, or an orderid outside 1 to 3, leaves the row as it was.
    /// </summary>
    public void SetBg_Spot_Star(int orderid,int[] starLevel)
    {
        switch (orderid)
        {
            case 1:
                // The score is read from starLevel at the current game level index, so the array
                // must cover that index.
                int starLevel_1 = starLevel[GameContext.Instance.GetUserProfiles().curGameLevelIndex];
                switch (starLevel_1)
                {
                    case -1:
                    case 0:
                        LightSprite(false);
                        break;
                    case 1:
                    case 2:
                    case 3:
                        LightSprite(true);
                            break;
                }
                break;
            case 2:
                int starLevel_2 = starLevel[GameContext.Instance.GetUserProfiles().curGameLevelIndex];
                switch (starLevel_2)
                {
                    case -1:
                    case 0:
                    case 1:
                        LightSprite(false);
                            break;
                    case 2:
                    case 3:
                        LightSprite(true);
                            break;
                }
                break;
            case 3:
                int starLevel_3 = starLevel[GameContext.Instance.GetUserProfiles().curGameLevelIndex];
                switch (starLevel_3)
                {
                    case -1:
                    case 0:
                    case 1:
                    case 2:
                        LightSprite(false);
                            break;
                    case 3:
                        LightSprite(true);
                        break;
                }
                break;
        }

    }
    /// <summary>
    /// Same rule as the array overload, with the score passed in directly.
    /// </summary>
    public void SetBg_Spot_Star(int orderid, int starLevel)
    {
        switch (orderid)
        {
            case 1:
                switch (starLevel)
                {
                    case -1:
                    case 0:
                        LightSprite(false);
                        break;
                    case 1:
                    case 2:
                    case 3:
                        LightSprite(true);
                        break;
                }
                break;
            case 2:
                switch (starLevel)
                {
                    case -1:
                    case 0:
                    case 1:
                        LightSprite(false);
                        break;
                    case 2:
                    case 3:
                        LightSprite(true);
                        break;
                }
                break;
            case 3:
                switch (starLevel)
                {
                    case -1:
                    case 0:
                    case 1:
                    case 2:
                        LightSprite(false);
                        break;
                    case 3:
                        LightSprite(true);
                        break;
                }
                break;
        }

    }

    /// <summary>
    /// Lights the row when score[orderid - 1] is true and darkens it otherwise, then returns this
    /// so calls can be chained. The array needs at least orderid entries.
    /// </summary>
    public EnterGameTip SetBg_Spot_Star(int orderid, bool[] score)
    {
        // Since t_Light is true, the else-if branches below run whenever the flag is true.
        bool t_Light = true;
        switch (orderid)
        {
            case 1:
                bool isLight_1 = score[0];
                if (!isLight_1)
                {
                    LightSprite(false);
                }
                else if (isLight_1 == t_Light)
                {
                    LightSprite(true);

                }
                break;
            case 2:
                bool isLight_2 = score[1];
                if (!isLight_2)
                {
                    LightSprite(false);
                }
                else if (isLight_2 == t_Light)
                {
                    LightSprite(true);

                }
                break;
            case 3:
                bool isLight_3 = score[2];
                if (!isLight_3)
                {
                    LightSprite(false);
                }
                else if (isLight_3 == t_Light)
                {
                    LightSprite(true);

                }
                break;

        }
        return this;
    }

    public void ChangeLanguage(string language)
    {
        lan = language;
    }
    /// <summary>
    /// Both states set all four objects and both sprites, so each call fully replaces the previous
    /// look.
    /// </summary>
    void LightSprite(bool light)
    {
        if (light)
        {
            lightStar.SetActive(true);
            darkStar.SetActive(false);
            lightText.SetActive(true);
            darkText.SetActive(false);
            Bg.sprite = sprite_LightBg;
            Spot.sprite = sprite_LightSpot;
        }
        else
        {
            lightStar.SetActive(false);
            darkStar.SetActive(true);
            lightText.SetActive(false);
            darkText.SetActive(true);
            Bg.sprite = sprite_DarkBg;
            Spot.sprite = sprite_DarkSpot;
        }
    }

    /// <summary>
    /// Values come from the selected level data and the current level; any other orderID gives
    /// null.
    /// </summary>
    public override object GetParameterAtStart()
    {
        switch (orderID)
        {
            case 2:
                return GameContext.Instance.GetSelectedLevelData().needKill;
            case 3:
                return GameContext.Instance.GetCurrentLevelHpRequirement();
        }
        return null;
    }
}
