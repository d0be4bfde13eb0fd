/*
 * Shows the star display for the finished level by counting the true entries in that level's
 * result array and activating only the child whose index equals that count.
 */
using UnityEngine;

public class GameWinStarCtr : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // curGameLevelIndex indexes the level result list directly, so each entry holds one
        // level's conditions.
        InitStar(GameContext.Instance.GetLevelResult()[GameContext.Instance.GetUserProfiles().curGameLevelIndex]);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 按照条件判断点亮几个星星
    /// </summary>
    /// <param name="boolScore"></param>
    void InitStar(bool[] boolScore)
    {
        int starCount = 0;
        if (boolScore == null)
        {
            starCount = 0;
        }
        for (int i = 0; boolScore != null && i < boolScore.Length; i++)
        {
            if (boolScore[i] == true)
            {
                starCount++;
            }
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            // Child 0 stands for zero stars; for example, results {true, false, true} count 2, so
            // only child 2 stays active.
            if (i == starCount)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
