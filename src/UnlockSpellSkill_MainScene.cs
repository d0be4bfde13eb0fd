using UnityEngine;

public class UnlockSpellSkill_MainScene : TutorialClass
{
    public UnlockSpellSkill_MainScene(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }
}
