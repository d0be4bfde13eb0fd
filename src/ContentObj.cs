/*
 * Fills a list entry with a sprite sized to 118 by 118 and a count text. A count of 0 hides the
 * text and shows the Infinite object instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentObj : MonoBehaviour {
    public Image image;
    public Text m_text;
    public GameObject Infinite;
    public void SetImage(Sprite sprite,string text)
    {
        image.sprite = sprite;
        image.SetNativeSize();
        image.rectTransform.sizeDelta = new Vector2(118, 118);
        m_text.text = text;
        if (int.Parse(text) == 0)
        {
            m_text.gameObject.SetActive(false);
            Infinite.SetActive(true);
        }
    }

    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
