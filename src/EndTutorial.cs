/*
 * The last tutorial stage, whose Init only closes the tutorial canvas.
 */
using UnityEngine;

/// <summary>
/// 教程结束（序号100）：关上教程画布，之后不再有教程
/// </summary>
public class EndTutorial : TutorialClass
{
    public EndTutorial(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }

    public override void Init()
    {
        CloseTutorialCanvas();
    }
}
