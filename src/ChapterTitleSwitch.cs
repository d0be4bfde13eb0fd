/*
 * Sets the chapter label from the scroll position, choosing one title above the midpoint and
 * another at or below it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterTitleSwitch : MonoBehaviour
{
    public ScrollRect rect;
    public Text chapter;
    void Start()
    {

    }

    void Update()
    {

    }

    void CheckRectPos()
    {
        if (rect.verticalNormalizedPosition > 0.5f)
        {
            // Only language ID 1 has titles here; any other ID throws.
            switch (LanguageIDRecord.LanguageID)
            {
                case 1:
                    chapter.text = "林中绿地";
                    break;
                default:
                    throw new System.Exception();
            }
        }
        else
        {
            switch (LanguageIDRecord.LanguageID)
            {
                case 1:
                    chapter.text = "威尔山脉";
                    break;
                default:
                    throw new System.Exception();
            }
        }
    }
}
