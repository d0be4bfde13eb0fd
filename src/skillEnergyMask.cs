/*
 * Animates an energy level. The mask slides left and wraps back every 40 units, while moving up or
 * down toward a height set by value; the fill is held at its starting position. SetProgress turns
 * value into a target local Y, and Update recomputes it each frame so Inspector changes apply at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

public class skillEnergyMask : MonoBehaviour
{
    public RectTransform fill;
    public RectTransform mask;

    public float Y_full = -7f;
    public float Y_empty = -60f;

    [Range(0, 1)]
    public float value;
    private float currentTargetY;

    Vector3 fillPos;
    Vector3 maskPos;

    bool isUp=false ;

    public void SetProgress(float progress)
    {
        value = progress;
        // Lerp maps 0 to Y_empty and 1 to Y_full; with the defaults, 0.5 gives -33.5.
        currentTargetY = Mathf.Lerp(Y_empty, Y_full, value);
    }
    private void Start()
    {
        fillPos = fill.position;
        maskPos = mask.position;
    }
    private void Update()
    {
      SetProgress(value);

        // Moves 2 world units left per frame; once it is more than 40 units left of its start it
        // jumps back to the starting x.
        mask.position = mask.position + Vector3.left * 2f;
        if (mask.position.x<maskPos.x-40f)
        {
            Vector3 newPos = new Vector3(maskPos.x, mask.position.y, mask.position.z);
            mask.position = newPos;
        }


        if (mask.localPosition.y<currentTargetY)
        {
            // Steps one world unit per frame toward the target, compared in local Y, and snaps to
            // the target once it passes it so it cannot oscillate.
            mask.position = mask.position + Vector3.up;
            if (mask.localPosition.y >= currentTargetY)
            {
                mask.localPosition = new Vector3(mask.localPosition.x,currentTargetY, mask.localPosition.z);
            }
        }
        else
        {

            if (mask.localPosition.y > currentTargetY)
            {
                mask.position = mask.position - Vector3.up;
                if (mask.localPosition.y <= currentTargetY)
                {
                    mask.localPosition = new Vector3(mask.localPosition.x, currentTargetY, mask.localPosition.z);
                }
            }
        }

        // Resetting the fill every frame keeps it still in world space while the mask moves.
        fill.position = fillPos;
    }
}
