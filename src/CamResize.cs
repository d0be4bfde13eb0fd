/*
 * Fits the camera's viewport to a centred 9:16 area once at start, with bars above and below on
 * narrower screens and at the sides on wider ones.
 */
using UnityEngine;


// 对摄像机设置的脚本
public class CamResize : MonoBehaviour
{
    void Start()
    {
        // 保持高度为9:16
        float targetaspect = 9.0f / 16.0f;

        float windowaspect = (float)Screen.width / Screen.height;

        // Example: 1080x2340 gives 0.46/0.5625 ≈ 0.82, so height 0.82 at y 0.09; 1536x2048 gives
        // 1.33, so width 0.75 at x 0.125.
        float scaleheight = windowaspect / targetaspect;

        Camera cam = this.gameObject.GetComponent<Camera>();

        if (scaleheight < 1.0f)
        {
            Rect rect = cam.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            cam.rect = rect;
        }
        else
        {
            float scalewidth = 1.0f / scaleheight;

            Rect rect = cam.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            cam.rect = rect;
        }
    }


}
