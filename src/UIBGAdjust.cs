using UnityEngine;

public class UIBGAdjust : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    internal void FullBgSize()
    {
        var rect = GetComponent<RectTransform>();
        // Grows the rect by 40 units at both top and bottom, so each call adds 80 in total height;
        // calling it twice stretches it twice.
        rect.offsetMax = new Vector2(rect.offsetMax.x, rect.offsetMax.y + 40f);
        rect.offsetMin = new Vector2(rect.offsetMin.x, rect.offsetMin.y - 40f);
    }
}
