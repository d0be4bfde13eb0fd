using UnityEngine;

public class EndTutorial : TutorialClass
{
    public EndTutorial(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }
}
