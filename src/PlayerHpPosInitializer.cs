/*
 * Places this UI element once over the scene object tagged PlayerHpInWorld. Update looks for that
 * tag each frame until it is found, converts the object's world position to a screen point, then
 * to a local point in the parent RectTransform using the camera tagged UICam, and sets
 * localPosition to it.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// deprecated
/// </summary>
public class PlayerHpPosInitializer : MonoBehaviour
{
    GameObject HpPosInWorld;
    Camera UICam;
    Camera m_MainCamera;

    private bool hasInited = false;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Once the tagged object has been found, this early return skips every later frame.
        if (HpPosInWorld != null)
            return;
        HpPosInWorld = GameObject.FindWithTag("PlayerHpInWorld");
        if (HpPosInWorld != null)
            if (!hasInited)
            {
                hasInited = true;
                Debug.Log(HpPosInWorld.name);
                Vector2 pos = GameUITool.WorldPoint2ScreenPoint(HpPosInWorld.transform);
                Vector2 toUiPos = Vector2.zero;
                UICam = GameObject.FindWithTag("UICam").GetComponent<Camera>();
                m_MainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                      transform.parent.GetComponent<RectTransform>(), pos, UICam
                      , out toUiPos);
                transform.localPosition = toUiPos;
            }


    }
}
