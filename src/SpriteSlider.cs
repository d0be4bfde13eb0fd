/*
 * Imitates a slider with a sprite by sliding its fill left in proportion to the empty share.
 */
using UnityEngine;

public class SpriteSlider : MonoBehaviour
{
    [SerializeField] private Transform fill;
    [Range(0f, 1f)] public float percent;
    private float sliderWidth;

    public float Value
    {
        get => percent;
        set
        {
            percent = value;
            // With a width of 4, a percent of 0.25 gives x = -3 and a percent of 1 gives 0.
            fill.localPosition = new Vector3((percent - 1f) * sliderWidth, 0, 0);
        }
    }

    private void Start()
    {
        sliderWidth = fill.localScale.x * fill.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
    }

    private void Update()
    {
        Value = percent;
    }
}
