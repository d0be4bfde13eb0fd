using DG.Tweening;
using UnityEngine;

/// <summary>
/// 魔法球解锁后的第一场战斗（序号7）：手指指向过载按钮，点中后继续战斗
/// </summary>
public class MagicBallUsingTTR : TutorialClass
{
    public MagicBallUsingTTR(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }

    public override void Init()
    {
        base.Init();
        float t = 0;
        // Two seconds of the battle first, as in the first battle's tutorial.
        DOTween.To(() => t, x => t = x, 1, 2).OnComplete(() =>
        {
            manager.DisplayNextTutorial();
        });
    }

    public override void NextStep(int step)
    {
        base.NextStep(step);
        switch (step)
        {
            //提示点击过载按钮
            case 0:
                GameUITool.SetActive(true, manager.FullScreenTranslucentBlack, manager.GuideTips.gameObject, tutorialObjects.Thumb);
                GameUITool.SetRectPosAndSize(tutorialObjects.ThumbParent, TutorialUIData.thumbPosOnMagicBall, Vector2.zero);
                // The mask lets the press through to the button itself; GraphicRaycasterCtr sees the
                // press land on the magic ball skill and moves on.
                FullScreenButon.image.raycastTarget = false;
                manager.GuideTips.PlayAnimation(true);
                manager.AddContentsToDialogue(manager.dialogueContent[14]);
                manager.ShowGuideDialogueContent();
                GraphicRaycasterCtr.ActiveMagicBallAndNextStep = () =>
                {
                    manager.ChangeNextStep();
                };
                break;
            case 1:
                GameUITool.SetActive(false, manager.FullScreenTranslucentBlack, manager.GuideTips.gameObject, tutorialObjects.Thumb);
                TestGameManager.instance.SetInteractable(true);
                EnterNextTutorial(new UnlockSpellSkill_MainScene(manager), 8);
                break;
        }
    }
}
