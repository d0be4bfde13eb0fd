/*
 * Start sizes the image's RectTransform from a 640x1136 base to the screen aspect, then hides it.
 * Show then flashes it: fully opaque at once, faded out over 0.7 s, then disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullScreenImageEffect : MonoBehaviour 
{
	public Image image;

	// Use this for initialization
	void Start () 
	{
		int width = Screen.width;
		int height = Screen.height;
		int proj_w = 640;
		int proj_h = 1136;
		
		float proj_aspect = (float)proj_w / proj_h;
		float screen_aspect = (float)width / height;
		
		// Only one side grows. For example, a 1080x1920 screen has aspect 0.5625, below 640/1136,
		// so the height becomes floor(640 / 0.5625) = 1137.
		if( proj_aspect < screen_aspect )
			proj_w = Mathf.FloorToInt(proj_h * screen_aspect);
		else if( proj_aspect > screen_aspect )
			proj_h = Mathf.FloorToInt(proj_w / screen_aspect);
		
		RectTransform rt = transform as RectTransform;
		if( rt != null )
		{
			rt.sizeDelta = new Vector2(proj_w, proj_h);
		}

		Hide();
	}
	
	public void Show()
    {        
        image.enabled = true;

        image.CrossFadeAlpha(1.0f, 0f, false);
        image.CrossFadeAlpha(0.0f, 0.7f, false);
        Invoke("Hide", 0.7f);        
	}

	public void Hide()
    {
        image.enabled = false;
    }
}
