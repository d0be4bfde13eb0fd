/*
 * Init runs the base setup, shows the level-10 skill unlock, then hands over to SpellSkillUseTTR
 * as tutorial 9.
 */
using UnityEngine;

/// <summary>
/// 通过法术解锁关卡后回到关卡地图（序号8）：弹出新技能，然后是使用法术的教程（序号9）
/// </summary>
public class UnlockSpellSkill_MainScene : TutorialClass
{
    public UnlockSpellSkill_MainScene(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }

    public override void Init()
    {
        base.Init();
        manager.ShowUnlockNewSkillAtLevel10();
        EnterNextTutorial(new SpellSkillUseTTR(manager), 9);
    }
}
