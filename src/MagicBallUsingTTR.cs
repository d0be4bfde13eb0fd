using UnityEngine;

public class MagicBallUsingTTR : TutorialClass
{
    public MagicBallUsingTTR(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }
}
