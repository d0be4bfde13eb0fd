/*
 * Animates a sliding on/off switch for music or sound, with the saved state under prefsKey. Start
 * reads the state, 1 for on and -1 for off, and snaps the knob to onPos or offPos. A click flips
 * the sign and tweens the knob with DOTween, keeping the fill image in step and swapping the
 * sprite at the end.
 */
using DG.Tweening;
using Spine;
using UnityEngine;
using UnityEngine.UI;

public class MusicVolumeCtr : MonoBehaviour
{
    public Transform onPos;

    public Transform offPos;
    public Image fill;

    public float t;

    /// <summary>
    /// Holds 1 for on or -1 for off; OnButtonClick flips it by multiplying by -1.
    /// </summary>
    private int musicDir;
    protected float startV;
    public Sprite onImage;
    public Sprite offImage;
    [Header("外部按钮")] public Button button;
    /// <summary>
    /// 开关存档的键："Music" 或 "Sound"
    /// </summary>
    public string prefsKey = "Music";

    public int MusicOn_Off
    {
        get { return this.musicDir; }
        set { this.musicDir = value; }
    }

    private void Awake()
    {
    }

    public virtual void Start()
    {
        musicDir = PlayerPrefs.GetInt(prefsKey, 1);
        // For the default 1 this gives 0, an empty fill, matching the knob at the on position.
        fill.fillAmount = 1 - musicDir;
        if (musicDir == -1)
        {
            transform.localPosition = offPos.localPosition;
        }
        else
        {
            transform.localPosition = onPos.localPosition;
        }
    }

    public virtual void OnButtonClick()
    {
        // Multiplying by -1 toggles between 1 and -1; the new value is not written back to
        // PlayerPrefs here.
        MusicOn_Off *= -1;
        Move(this.MusicOn_Off);
    }

    /// <summary>
    /// 初始化终点值
    /// </summary>
    /// <param name="dir">1表示开启，-1表示关闭</param>
    protected void InitEndValue(int dir, out float endValue)
    {
        if (dir == 1)
        {
            endValue = onPos.localPosition.x;
        }
        else
        {
            endValue = offPos.localPosition.x;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    protected void Move(int direction)
    {
        float endV = 0;
        InitEndValue(direction, out endV);
        transform.DOLocalMoveX(endV, t).OnUpdate(delegate
        {
            // The fill tracks where the knob is between on and off: with on at x = -50 and off at
            // x = 50, a knob at x = 0 gives 0.5.
            fill.fillAmount = Mathf.InverseLerp(onPos.localPosition.x, offPos.localPosition.x, transform.localPosition.x);
        }).OnComplete(() =>
        {
            // The sprite changes only when the tween completes, so it stays the old one during the
            // slide.
            GetComponent<Image>().sprite = direction == 1 ? onImage : offImage;
        });
    }
}
