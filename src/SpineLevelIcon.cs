/*
 * Shows one map level as a looping Spine animation chosen by its LevelState, and opens the skill
 * selection panel when an active or completed level is clicked. Start finds the panel and caches
 * the SkeletonGraphic's AnimationState, then applies the state set in the Inspector. setState
 * relies on that cached AnimationState, which Start assigns.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class SpineLevelIcon : MonoBehaviour
{
    public int levelID;
    public GameObject skillSelectPanel;

    [SpineAnimation]
    public string lockedAnimName;
    [SpineAnimation]
    public string activedAnimName;
    [SpineAnimation]
    public string completedAnimName;

    public LevelState curState;
    public SkeletonGraphic skeletonAnimation;
    public Spine.AnimationState spineAnimationState;
    public Skeleton skelton;

    public void setState(LevelState state)
    {
        curState = state;
        switch (curState)
        {
            case LevelState.locked:
                // Each of the three states loops its own animation on track 0; any other value
                // leaves the current animation playing.
                spineAnimationState.SetAnimation(0, lockedAnimName, true);
                break;
            case LevelState.actived:
                spineAnimationState.SetAnimation(0, activedAnimName, true);
                break;
            case LevelState.completed:
                spineAnimationState.SetAnimation(0, completedAnimName, true);
                break;
        }
    }
    void Start()
    {
        // Looks up the panel by the names Canvas and selectSkillPanel, replacing any value set in
        // the Inspector.
        skillSelectPanel = GameObject.Find("Canvas").transform.Find("selectSkillPanel").gameObject;
        skeletonAnimation = GetComponent<SkeletonGraphic>();
        spineAnimationState = skeletonAnimation.AnimationState;
        skelton = skeletonAnimation.Skeleton;
        setState(curState);
    }

    public enum LevelState
    {
        locked,actived,completed
    }

    public void OnClick()
    {
        if(curState== LevelState.actived || curState == LevelState.completed)
        {
			UserProfiles user = GameContext.Instance.GetUserProfiles();
			// The map-centring key combines the chapter ID with levelID % 25, so levelID 27 is
			// stored as 2.
			user.curGameLevelIndex = levelID;
			// 地图下次居中到这一关
			PlayerPrefs.SetInt ("CurrentPlayingChapter" + GameInfo.ChapterID, levelID % 25);

			// Activating the panel first runs its Awake on first use, which caches the stamina
			// label that InitPanel writes to.
			skillSelectPanel.SetActive (true);
			skillSelectPanel.GetComponent<SelectSkillPanel> ().InitPanel (levelID);
        }
    }
}
