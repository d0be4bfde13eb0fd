/*
 * Plays the Spine star animation on the win panel. Awake caches the SkeletonGraphic's
 * AnimationState, and Start subscribes a handler that plays the light_bell sound on any animation
 * event whose name contains "ding". PlayStarAnimation counts the true results, plays the matching
 * pop-out clip once and queues its looping idle clip on track 0, then hooks the state's End event
 * to WinLosePaneCallBack.WinPanelOutSomeObjects.
 */
using Spine.Unity;
using UnityEngine;

public class GameWinStarSpineCtr : MonoBehaviour
{
    [Spine.Unity.SpineAnimation]
    public string oneStarPopOut;
    [Spine.Unity.SpineAnimation]
    public string twoStarPopOut;
    [Spine.Unity.SpineAnimation]
    public string threeStarPopOut;

    [Spine.Unity.SpineAnimation]
    public string oneStar;
    [Spine.Unity.SpineAnimation]
    public string twoStar;
    [Spine.Unity.SpineAnimation]
    public string threeStar;

    SkeletonGraphic _spineAnimation;
    Spine.AnimationState spineAnimationState;


    void Awake()
    {
        _spineAnimation = GetComponent<SkeletonGraphic>();
        spineAnimationState = _spineAnimation.AnimationState;
    }

    // Use this for initialization
    void Start()
    {
        _spineAnimation.AnimationState.Event += delegate (Spine.TrackEntry trackEntry, Spine.Event e) {
            if (e.data.name.Contains("ding")) {
                Debug.Log("星星落下");
                AudioManager.Instance.Play(AssetType.light_bell);
            }
        };
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void PlayStarAnimation(bool[] boolScore)
    {
        int starCount = 0;
        if (boolScore == null)
        {
            starCount = 0;
        }
        for (int i = 0; boolScore != null && i < boolScore.Length; i++)
        {
            if (boolScore[i] == true)
            {
                starCount++;
            }
        }
        // The state is read again here in case Awake cached null.
        if (spineAnimationState == null)
        {
            spineAnimationState = _spineAnimation.AnimationState;
        }
        switch (starCount)
        {
            // Zero stars plays nothing, and a count above three matches no case, so no animation
            // starts either.
            case 0:
                break;
            case 1:
                spineAnimationState.SetAnimation(0, oneStarPopOut, false);
                // A delay of 0 queues the looping clip to begin as soon as the pop-out clip
                // completes.
                spineAnimationState.AddAnimation(0, oneStar, true, 0f);
                break;
            case 2:
                spineAnimationState.SetAnimation(0, twoStarPopOut, false);
                spineAnimationState.AddAnimation(0, twoStar, true, 0f);
                break;
            case 3:
                spineAnimationState.SetAnimation(0, threeStarPopOut, false);
                spineAnimationState.AddAnimation(0, threeStar, true, 0f);
                break;

        }

        //播放完毕清理战场
        spineAnimationState.End += delegate (Spine.TrackEntry trackEntry) {
            // Runs each time a track entry on this state ends; every call to PlayStarAnimation
            // adds another such handler.
            UnityEngine.Object.FindObjectOfType<WinLosePaneCallBack>().WinPanelOutSomeObjects();
        };
    }

    void PlayStar(Spine.TrackEntry trackEntry, Spine.Event _event)
    {
    }

    /// <summary>
    /// Plays the three-star sequence directly, without counting results or adding the End handler.
    /// </summary>
    public void Play3Star()
    {
        spineAnimationState.SetAnimation(0, threeStarPopOut, false);
        spineAnimationState.AddAnimation(0, threeStar, true, 0f);
    }
}
