using UnityEngine;

public class TutorialClass6_BattleLevel2 : TutorialClass
{
    public TutorialClass6_BattleLevel2(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }
}
