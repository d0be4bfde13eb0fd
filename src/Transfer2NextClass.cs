/*
 * Init skips base.Init and hands over straight away to UnlockNewSkillTutorial_MainScene as
 * tutorial 6.
 */
using UnityEngine;

/// <summary>
/// 过渡（序号-5）：第二关开战时转到下一个教程，解锁魔法球（序号6）
/// </summary>
[PRILENORBulletJam.BattleTimeAttribute]
public class Transfer2NextClass : TutorialClass
{
    public Transfer2NextClass(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }

    public override void Init()
    {
        EnterNextTutorial(new UnlockNewSkillTutorial_MainScene(manager), 6);
    }
}
