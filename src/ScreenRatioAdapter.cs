/*
 * On screens narrower than 6.4:11.36, keeps the main orthographic camera 6.4 units wide; otherwise
 * it keeps the size saved in Awake. Update checks this every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenRatioAdapter : MonoBehaviour
{
    static float devWidth = 6.4f;
    static float devHeight = 11.36f;
    static float devAspect = devWidth / devHeight;

    Camera mainCamera;
    static float originSize;

    void Awake()
    {
        mainCamera = Camera.main;
        originSize = mainCamera.orthographicSize;

        if (mainCamera.aspect < devAspect)
        {
            // Visible width is 2 * size * aspect, so a size of 3.2 / aspect holds it at 6.4. At
            // aspect 0.5 the size is 6.4.
            mainCamera.orthographicSize = devWidth * 0.5f / mainCamera.aspect;
        }
    }
    void Update()
    {
        if (mainCamera.aspect < devAspect)
        {
            mainCamera.orthographicSize = devWidth * 0.5f / mainCamera.aspect;
        }
        else
        {
            mainCamera.orthographicSize = originSize;
        }
    }
}
