/*
 * Init runs the base setup, shows the level-3 skill unlock, then hands over to MagicBallUsingTTR
 * as tutorial 7.
 */
using UnityEngine;

/// <summary>
/// 通过魔法球解锁关卡后回到关卡地图（序号6）：弹出新技能，然后是使用魔法球的教程（序号7）
/// </summary>
public class UnlockNewSkillTutorial_MainScene : TutorialClass
{
    public UnlockNewSkillTutorial_MainScene(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }

    public override void Init()
    {
        base.Init();
        manager.ShowUnlockNewSkillAtLevel3();
        EnterNextTutorial(new MagicBallUsingTTR(manager), 7);
    }
}
