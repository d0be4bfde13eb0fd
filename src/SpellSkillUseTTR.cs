using UnityEngine;

public class SpellSkillUseTTR : TutorialClass
{
    public SpellSkillUseTTR(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }
}
