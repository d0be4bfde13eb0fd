using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ContentAnimation : MonoBehaviour {

    VerticalLayoutGroup verticalLayout;
    public float endSpacing = 88.92f;
    public float startSpacing = 555;
    public ScrollRect scrollRect;
    // Use this for initialization
    void Awake () {
        verticalLayout = GetComponent<VerticalLayoutGroup>();
        verticalLayout.spacing = startSpacing;
    }
	
	// Update is called once per frame
	void Update () {

    }

    public void DoAnimaion()
    {
        // InOutBack overshoots a little past endSpacing before it settles.
        DOTween.To(() => verticalLayout.spacing, x => verticalLayout.spacing = x, endSpacing, 0.8f).SetEase(Ease.InOutBack).SetTarget(verticalLayout);
    }

    /// <summary>
    /// Snaps back to the starting spacing and scrolls to the top, ready to run the animation again.
    /// </summary>
    public void DoBack()
    {
        // Covers a call that comes before Awake has run.
        if (verticalLayout == null)
        {
            verticalLayout = GetComponent<VerticalLayoutGroup>();
            verticalLayout.spacing = startSpacing;
        }
        // A spacing tween still running would drive the spacing back to the end value.
        verticalLayout.DOKill();
            verticalLayout.spacing = startSpacing;
        if (scrollRect != null)
        {
            scrollRect.verticalNormalizedPosition = 1f;
        }
    }
}
