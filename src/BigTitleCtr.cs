/*
 * At Start, hides every child and then shows the one whose index equals the chapter of the current
 * level. Children must be in chapter order, and there must be more children than the highest
 * chapter index.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BigTitleCtr : MonoBehaviour
{
    

    public int CurrentChapter
    {
        get
        {
            return GameContext.Instance.GetChapter(GameContext.Instance.GetUserProfiles().curGameLevelIndex);
        }
    }
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        transform.GetChild(CurrentChapter).gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
