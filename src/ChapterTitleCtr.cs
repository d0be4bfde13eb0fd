/*
 * On start and on each enable, shows only the child whose index equals GameInfo.ChapterID among
 * the first ten. Fewer than ten children makes GetChild throw, and an ID outside 0 to 9 hides all
 * ten.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 不带滑动切换开关的操作，直接便利章节，打开对应章节
/// </summary>
public class ChapterTitleCtr : MonoBehaviour
{
    readonly int totalChapter = 10;
    void Start()
    {
        for (int i = 0; i < totalChapter; i++)
        {
            if (i == GameInfo.ChapterID)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    private void OnEnable()
    {
        Start();
    }

    void Update()
    {

    }
}
