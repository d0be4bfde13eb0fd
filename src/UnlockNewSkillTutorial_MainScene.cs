using UnityEngine;

public class UnlockNewSkillTutorial_MainScene : TutorialClass
{
    public UnlockNewSkillTutorial_MainScene(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }
}
