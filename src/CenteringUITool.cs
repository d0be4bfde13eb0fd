/*
 * Scrolls a vertical ScrollRect so the last played chapter, read from PlayerPrefs, sits at its
 * proportional place; this is applied in Start and on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class CenteringUITool : MonoBehaviour
{
    public RectTransform[] elements;
    int ChapterCount;
    [Space(25)]
    public RectTransform Content;
    ScrollRect scrollRect;

    // Use this for initialization
    void Awake()
    {
        scrollRect = this.transform.GetComponent<ScrollRect>();
        ChapterCount = this.elements.Length;
    }

    void Start()
    {
        scrollRect.verticalNormalizedPosition = CenterTheElement();
    }

    void Update()
    {

    }

    void CenterTheElement(int id)
    {
        Vector2 offset =
            scrollRect.transform.InverseTransformPoint(Content.position) -
            scrollRect.transform.InverseTransformPoint(this.elements[id].gameObject.transform.position);


        Content.anchoredPosition = new Vector2(0, offset.y);
    }
    float CenterTheElement()
    {
        float curChapter = PlayerPrefs.GetInt("LastPlayingChapter", 0);

        // With 10 elements and chapter 3 this yields (10 - 3) / 10 = 0.7, and chapter 0 gives 1,
        // the top. curChapter is a float, so the division is not truncated.
        return (ChapterCount - curChapter) / ChapterCount;
    }

    private void OnEnable()
    {
        scrollRect.verticalNormalizedPosition = CenterTheElement();
    }
}
