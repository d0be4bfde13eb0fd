/*
 * On Awake, compares the screen aspect with iphoneX_ScreenWidth / iphoneX_ScreenHeight (1125 /
 * 2436 ≈ 0.462), allowing a difference of up to 0.01. On a match it sets TutorialUIData.iphoneX,
 * adds an AspectRatioFitter that derives height from width at 1062 / 2172 ≈ 0.489, and has every
 * UIBGAdjust, inactive ones included, enlarge its background.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRect : MonoBehaviour
{
    /// <summary>
    /// 分辨率（2436,1125）
    /// </summary>
    readonly float iphoneX_ScreenWidth = 1125;
    readonly float iphoneX_ScreenHeight = 2436;
    //大小（2172,1062）
    readonly float iphoneX_SafeWidth = 1062;
    readonly float iphoneX_SafeHeight = 2172;


    private void Awake()
    {
        //当前设备屏幕宽高比
        float currentAspect = (float)Screen.width / Screen.height;
        bool isIphoneX = false;
        // Example: a 1080 x 1920 screen gives 0.5625, which is outside the tolerance, so nothing
        // is changed.
        if (Mathf.Abs(currentAspect- iphoneX_ScreenWidth / iphoneX_ScreenHeight) <= 0.01f)
        {
            isIphoneX = true;
        }
        
        //适配
        if (isIphoneX)
        {
            TutorialUIData.iphoneX = true;
            //增加黑边
            AspectRatioFitter aspect = transform.gameObject.AddComponent<AspectRatioFitter>();
            aspect.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
            aspect.aspectRatio = iphoneX_SafeWidth / iphoneX_SafeHeight;
            Debug.Log("改变AspectRatio");
            
            //UI背景图自适应
            var backgrounds = Resources.FindObjectsOfTypeAll<UIBGAdjust>();
            foreach (var background in backgrounds)
            {
                background.FullBgSize();
            }
        }
    }
}
