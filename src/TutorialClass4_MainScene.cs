/*
 * Runs a short main-scene tutorial in three steps. Step 0 shows the overlay and tips and queues
 * dialogue entries 8 and 9; a tap on FullScreenButon advances. Step 1 shows the next queued line
 * and arms another tap after one second. Step 2 hides FullScreenButon, shows the newbie award and
 * starts TutorialClass5_UpgradeMagicBall with the number 4.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

class TutorialClass4_MainScene : TutorialClass
{
    public TutorialClass4_MainScene(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }

    public override void Init()
    {
        base.Init();
        manager.DisplayNextTutorial();
    }

    public override void NextStep(int step)
    {
        base.NextStep(step);
        switch (step)
        {
            case 0:
                manager.FullScreenTranslucentBlack.SetActive(true);
                GameUITool.SetActive(true, manager.GuideTips.gameObject);
                manager.GuideTips.PlayAnimation(true);
                manager.AddContentsToDialogue(manager.dialogueContent[8], manager.dialogueContent[9]);
                manager.ShowGuideDialogueContent();
                FullScreenButon.onClick.AddListener(() =>
                {
                    manager.ChangeNextStep();
                });
                break;
            //弹出奖励窗口
            case 1:
                manager.ShowGuideDialogueContent();
                Sequence sequence = DOTween.Sequence();
                // The tap listener is added only after one second. Taps during that second do not
                // reach this handler.
                sequence.AppendInterval(1).AppendCallback(() =>
                {
                    FullScreenButon.onClick.AddListener(() =>
                    {
                        manager.ChangeNextStep();
                    });
                });
                break;
            case 2:
                FullScreenButon.gameObject.SetActive(false);
                manager.ShowNewBieAward();
                EnterNextTutorial(new TutorialClass5_UpgradeMagicBall(manager),4);
                break;
        }
    }
}
