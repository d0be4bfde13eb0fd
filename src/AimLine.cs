/*
 * Draws an aiming line from two sprite segments that scroll endlessly along local y. endMask sets
 * the visible length, and the line shows or hides as the aim enters or leaves a legal direction.
 * Showing also fires a one-shot CloseTutorial callback. Sprites switch between normal and special
 * styles.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class AimLine : MonoBehaviour
{
    public Sprite normalLineSprite;
    public Sprite normalLineEnd;
    public Sprite specialLineSprite;
    public Sprite specialLineEnd;
    float currentLength;
    Vector3 currentDirection;
    public Transform endMask;
    public Transform line1;
    public Transform line2;
    public Transform endpoint;

    Vector3 line1StartPoint;
    Vector3 line2StartPoint;
    public static UnityAction CloseTutorial;
    bool isShowing = true;
    float speed = 1f;
    bool islegalDir;
    // Use this for initialization
    void Start()
    {
        // Start positions are captured once. resetToInitial restores them, and line2StartPoint is
        // also where a segment re-enters during scrolling.
        line1StartPoint = line1.transform.localPosition;
        line2StartPoint = line2.transform.localPosition;

    }

    public void hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);

        }
    }
    public void show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // The callback is cleared after it runs, so only the first show after assignment triggers
        // it.
        if (CloseTutorial != null)
        {
            CloseTutorial();
            CloseTutorial = null;
        }
    }

    public void resetToInitial()
    {
        line1.transform.localPosition = line1StartPoint;
        line2.transform.localPosition = line2StartPoint;
    }

    public void setLength(float length)
    {
        currentLength = length;
        // Only endMask moves; currentLength just records the value.
        endMask.transform.localPosition = new Vector3(0, length, 0);
    }

    public void setDirection(float angle)
    {
        // The rotation is relative, so angles add up: two calls with 30 leave the line turned 60
        // degrees.
        transform.Rotate(Vector3.forward, angle, Space.Self);

    }

    void setDirection(Vector3 direction)
    {
        currentDirection = direction;
    }

    // Update is called once per frame
    void Update()
    {
        if (isShowing)
        {
            updateLineAnimation();
        }

    }

    void updateLineAnimation()
    {
        // The offset scales with deltaTime, so speed is in local units per second.
        Vector3 offset = new Vector3(0, speed * Time.deltaTime, 0);
        line1.transform.localPosition += offset;
        line2.transform.localPosition += offset;
        // When line2 passes y=0, it snaps to zero and line1 jumps back to the start point. The
        // references then swap, so the jumped segment becomes line2 and the conveyor repeats
        // without a gap.
        if (line2.transform.localPosition.y > 0)
        {
            line2.transform.localPosition = Vector3.zero;
            line1.transform.localPosition = line2StartPoint;
            Transform temp = line2;
            line2 = line1;
            line1 = temp;
        }
    }

    public bool IsDirLegal
    {
        get { return islegalDir; }
    }

    public void EnterLegalDir()
    {
        islegalDir = true;
        show();
    }

    public void ExitLegalDir()
    {
        islegalDir = false;
        hide();
    }

    /// <summary>
    /// Types other than 0 and 1 leave all three sprites unchanged.
    /// </summary>
    public void changeSpriteStyle(int type)
    {
        switch (type)
        {
            case 0:
                line1.GetComponent<SpriteRenderer>().sprite = normalLineSprite;
                line2.GetComponent<SpriteRenderer>().sprite = normalLineSprite;
                endpoint.GetComponent<SpriteRenderer>().sprite = normalLineEnd;
                break;
            case 1:
                line1.GetComponent<SpriteRenderer>().sprite =
                    specialLineSprite;
                line2.GetComponent<SpriteRenderer>().sprite =
                    specialLineSprite;
                endpoint.GetComponent<SpriteRenderer>().sprite =
                    specialLineEnd;
                break;
        }
    }
}
