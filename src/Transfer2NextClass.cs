using UnityEngine;

public class Transfer2NextClass : TutorialClass
{
    public Transfer2NextClass(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }
}
