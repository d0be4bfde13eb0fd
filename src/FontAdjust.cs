/*
 * Sets Outline distances on a UI Text according to the language. LanguageID 0 uses
 * effectDistanceEn. Any other value sets a (1,-1) outline and adds a second Outline drawn in
 * zhOutLineColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontAdjust : MonoBehaviour
{
    private Outline outline;
    private Text m_Text;
    public Color zhOutLineColor;
    private Outline zhOutLinePlus;
    public Vector2 effectDistanceEn;
    public Vector2 effectDistanceZh;
    // Use this for initialization
    void Awake()
    {
        // Cached in Awake, before Start adds a second Outline, so this refers to the component
        // already on the object.
        outline = GetComponent<Outline>();
        m_Text = GetComponent<Text>();
    }

    void Start()
    {
        if (LanguageIDRecord.LanguageID == 0)
        {
            outline.effectDistance = effectDistanceEn;

            if (zhOutLinePlus != null) {
                zhOutLinePlus.enabled = false;
            }
        }
        else
        {
            outline.effectDistance = effectDistanceZh;

            if (zhOutLinePlus != null)
            {
                zhOutLinePlus.enabled = true;
            }
            else {
                zhOutLinePlus = gameObject.AddComponent<Outline>();
                // With useGraphicAlpha false, the added outline's alpha does not fade with the
                // text's alpha.
                zhOutLinePlus.useGraphicAlpha = false;
            }
            zhOutLinePlus.effectDistance = new Vector2(1,-1);

            // PC门面汉字描边效果去除
            outline.effectDistance = new Vector2(1, -1);
            // The added outline takes zhOutLineColor, while the first outline keeps its own color.
            zhOutLinePlus.effectColor = zhOutLineColor;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
