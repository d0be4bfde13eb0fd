/*
 * Guides the player in the main scene from the chapter view into the first level. Step 0 raises
 * the chapter button above the dark overlay but keeps it unclickable, then queues two dialogue
 * lines. The first accepted overlay tap prints the second line. After ThumbDelay a finger appears
 * and the button becomes clickable; clicking it restores raised objects and advances. Step 1
 * points the finger at the chapter 1 level 1 button and then at the fight button. The fight click
 * hides the overlay and hands control to TutorialClass3.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialClass2_MainScene : TutorialClass
{
    public TutorialClass2_MainScene(TutorialManager Manager) : base(Manager)
    {
    }

    public override void NextStep(int step)
    {
        Sequence sequence;
        switch (step)
        {
            //播放提示1,点击章节
            case 0:
                GameUITool.SetActive(true, manager.FullScreenTranslucentBlack, manager.ArrowTipsPos);
                // Lifts the chapter button above the overlay. RevertToOriginalPos in the click
                // handler later undoes this.
                manager.SetGameobjectOnTop(GameUIController.Instance.chapter.ChapterEnterMapBtn.transform);

                //设置章节按钮
                GameUIController.Instance.chapter.ChapterEnterMapBtn.transform.localPosition = Vector3.zero;
                // Disabling the button and its raycast target keeps it from being pressed before
                // the finger appears. Both are restored after ThumbDelay.
                GameUIController.Instance.chapter.ChapterEnterMapBtn.enabled = false;
                //关闭所有同意阻挡
                GameUIController.Instance.chapter.ChapterEnterMapBtn.image.raycastTarget = false;
                // Clears old overlay listeners so that only the one added in the first callback
                // responds to taps.
                manager.FullScreenTranslucentBlack.GetComponent<Button>().onClick.RemoveAllListeners();

                sequence = DOTween.Sequence();
                sequence.AppendInterval(manager.TipShowDelay).AppendCallback(() =>
                {
                    GameUITool.SetActive(true, manager.GuideTips.gameObject);
                    manager.GuideTips.PlayAnimation(true);
                    // Queues two entries. ShowGuideDialogueContent shows the first, and the
                    // overlay tap prints the second.
                    manager.AddContentsToDialogue(manager.dialogueContent[4], manager.dialogueContent[5]);
                    manager.ShowGuideDialogueContent();
                    manager.FullScreenTranslucentBlack.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // FullScreenClickResponse is a static flag on TutorialManager. It is reset
                        // to false and the listeners are removed at once, so repeated taps cannot
                        // run this block twice.
                        if (TutorialManager.FullScreenClickResponse == true) //点击黑色幕布
                        {
                            TutorialManager.FullScreenClickResponse = false;
                            manager.FullScreenTranslucentBlack.GetComponent<Button>().onClick
                                .RemoveAllListeners();

                            manager.ClearRedArrowChildren();
                            manager.PrintNextDialogueContent();
                            int time = 0;
                            // An int tweened from 0 to 1 serves only as a timer of ThumbDelay
                            // seconds. Its value is never read.
                            DOTween.To(() => time, x => time = x, 1, manager.ThumbDelay)
                                .OnComplete(() =>
                                {
                                    // The finger's visible part is child 0 of animaThumbSpine. It
                                    // is shown and moved onto the chapter button.
                                    manager.animaThumbSpine.transform.GetChild(0).gameObject.SetActive(true);
                                    manager.animaThumbSpine.transform.position=GameUIController.Instance.chapter.ChapterEnterMapBtn.transform.position;

                                    GameUIController.Instance.chapter.ChapterEnterMapBtn.enabled = true;
                                    GameUIController.Instance.chapter.ChapterEnterMapBtn.image.raycastTarget = true;
                                    //显示手指动画
                                    GameUIController.Instance.chapter.ChapterEnterMapBtn.onClick.AddListener(() =>
                                    {
                                        manager.RevertToOriginalPos();
                                        manager.ChangeNextStep();
                                        GameUITool.SetActive(false, manager.animaThumbSpine.transform.GetChild(0).gameObject,manager.GuideTips.gameObject);
                                        
                                    }); });
                        }
                    });
                }).AppendCallback(() =>
                {
                    // This callback has no interval before it, so the red arrow appears right
                    // after the tips callback.
                    manager.CreatRedArrow("ArrowChapter");
                });
                break;
            //显示完关卡解锁，跳出第一个关卡提示
            case 1:
                sequence = DOTween.Sequence();
                sequence.AppendInterval(0.3f).AppendCallback(() =>
                {
                     // After 0.3 s the level button is lifted and enabled, and the finger is
                     // placed on it.
                     manager.SetGameobjectOnTop(manager.Chapter1Level1Button().transform);
                     manager.animaThumbSpine.transform.GetChild(0).gameObject.SetActive(true);

                     manager.animaThumbSpine.transform.position =
                         manager.Chapter1Level1Button().transform.position;
                     manager.Chapter1Level1Button().GetComponent<Button>().enabled = true;

                     UnityAction onclick = null; 
                     // Clicking the level button hides the finger, restores lifted objects and
                     // hides the tips. After a further 0.3 s the finger moves to the fight button.
                     onclick = () =>
                    {
                        manager.animaThumbSpine.transform.GetChild(0).gameObject.SetActive(false);
                        manager.RevertToOriginalPos();
                        manager.GuideTips.gameObject.SetActive(false);
                        int interval=0;
                        //第二个手指
                        DOTween.To(() => interval, x => interval = x, 1, 0.3f).OnComplete(() =>
                        {
                            manager.animaThumbSpine.transform.GetChild(0).gameObject.SetActive(true);
                            manager.SetGameobjectOnTop( manager.fightBtn.transform);
                            manager.animaThumbSpine.transform.position = manager.fightBtn.transform.position;
                            manager.fightBtn.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                manager.RevertToOriginalPos();
                                // Hides the finger and the dark overlay before handing over, since
                                // the next tutorial runs in battle.
                                GameUITool.SetActive(false, manager.animaThumbSpine.transform.GetChild(0).gameObject,manager.FullScreenTranslucentBlack.gameObject);
                                // Control passes to TutorialClass3 with the number 2. This class
                                // arms nothing further.
                                EnterNextTutorial(new TutorialClass3(manager),2);
                            });
                        });
                    };

                    manager.Chapter1Level1Button().GetComponent<Button>().onClick.AddListener(onclick);
                });
                break;
        }
    }

    public override void Init()
    {
        base.Init();
        // Unlike TutorialClass1, Init starts step 0 immediately, with no timer.
        manager.DisplayNextTutorial();
    }
}
