/*
 * Teaches the bounce shot in battle in two steps. Step 0 shows the overlay and a highlight cut
 * over the enemies. The overlay's colour is cleared and then restored in the first sequence
 * callback. Tips and dialogue entry 7 follow, and an overlay tap, accepted only while
 * FullScreenClickResponse is true, shrinks the tips and advances. Step 1 makes the overlay
 * transparent and shows the bounce track. After one second ShowBouncePath hands input to the game.
 * It also sets AimLine.CloseTutorial to hide the track, record completion in PlayerPrefs and
 * restore the overlay colour.
 */
using DG.Tweening;
using UnityEngine;

[PRILENORBulletJam.BattleTimeAttribute]
class TutorialClass3 : TutorialClass
{
    public TutorialClass3(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }

    public override void Init()
    {
        base.Init();
        manager.DisplayNextTutorial();
        manager.GuideTips.ColorClear(1);
    }

    public override void NextStep(int step)
    {
        switch (step)
        {
            case 0:
                GameUITool.SetActive(true, manager.FullScreenTranslucentBlack, manager.windowMaskPos.gameObject);
                // The overlay's current colour is saved before it is cleared, so the callbacks
                // below can restore it.
                Color color =
                    manager.FullScreenTranslucentBlack.GetComponent<UnityEngine.UI.Button>().image.color;
                manager.FullScreenTranslucentBlack.GetComponent<UnityEngine.UI.Button>().image.color =
                    Color.clear;
                Sequence sequence = DOTween.Sequence();
                sequence.AppendCallback(() =>
                    {
                        manager.FullScreenTranslucentBlack.GetComponent<UnityEngine.UI.Button>().image.color = color;
                        manager.CreatWindowCut("windowMask_BounceUseEnemies");
                    }).AppendInterval(manager.TipShowDelay)
                    .AppendCallback(() =>
                    {
                        GameUITool.SetActive(true, manager.GuideTips.gameObject);
                        manager.FullScreenTranslucentBlack.GetComponent<UnityEngine.UI.Button>().image.color = color;
                        manager.GuideTips.PlayAnimation(true);
                        manager.AddContentsToDialogue(manager.dialogueContent[7]);
                        manager.ShowGuideDialogueContent();
                        // Added without clearing earlier listeners. Step 1 removes all of them at
                        // its start.
                        manager.FullScreenTranslucentBlack.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
                            () =>
                            {
                                if (TutorialManager.FullScreenClickResponse == true) //点击黑色幕布
                                {
                                    TutorialManager.FullScreenClickResponse = false;
                                    manager.ClearRedArrowChildren();
                                    manager.ClearWindowPosChild();

                                    manager.GuideTips.PlayAnimation(false).ShrinkBackEnd.AddListener(() =>
                                    {
                                        manager.ChangeNextStep();
                                    });
                                }
                            });
                    }).AppendInterval(manager.Arrow_Tips_IntervalTime)
                    .AppendCallback(() => { manager.CreatRedArrow("ArrowBounceEnemiesShort"); });
                break;
            case 1:
                manager.FullScreenTranslucentBlack.SetActive(true);
                manager.FullScreenTranslucentBlack.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
                // The original colour is captured before the overlay is cleared. ShowBouncePath
                // receives it so that CloseTutorial can put it back.
                Color originColor = manager.FullScreenTranslucentBlack.GetComponent<UnityEngine.UI.Button>().image.color;
                manager.FullScreenTranslucentBlack.GetComponent<UnityEngine.UI.Button>().image.color = Color.clear;
                ShowBouncePath(originColor);
                GameUITool.SetActive(false, manager.GuideTips.gameObject);
                break;
        }
    }

    private void ShowBouncePath(Color color)
    {
        Debug.Log($"展示路线");
        manager.BounceTrack.SetActive(true);
        int t = 0;
        // An int tween from 0 to 1 over one second acts as a delay. The overlay stays up and input
        // stays off until it completes.
        DOTween.To(() => t, x => t = x, 1, 1).OnComplete(() =>
        {
            manager.FullScreenTranslucentBlack.SetActive(false);

            TestGameManager.instance.SetInteractable(true);
            //发射子弹时隐藏弹射轨迹
            AimLine.CloseTutorial = () =>
            {
                CloseBounceTrack();
                // The key is the runtime type name, here "TutorialClass3". It is set to 1 when the
                // player fires and the tutorial closes.
                PlayerPrefs.SetInt(GetType().Name, 1);

                manager.FullScreenTranslucentBlack.GetComponent<UnityEngine.UI.Button>().onClick
                    .RemoveAllListeners();
                manager.FullScreenTranslucentBlack.GetComponent<UnityEngine.UI.Button>().image.color = color;
            };
        });
    }

    private void CloseBounceTrack()
    {
        manager.BounceTrack.SetActive(false);
    }
}
