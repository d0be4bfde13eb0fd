/*
 * Runs the first in-battle tutorial as numbered steps, each started when the manager calls
 * NextStep with its index. Steps 0 to 2 share one pattern. Each cuts a highlight window over a
 * target: the two enemies, the defence bar, then the combo bar. A DOTween timeline then shows the
 * guide tips and one dialogue entry. Last, it places a red arrow and arms a full-screen tap that
 * clears the highlight, shrinks the tips and asks the manager for the next step. Step 3 shows the
 * aiming hint and hands input back to the game. Init waits two seconds before the first step
 * starts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[PRILENORBulletJam.BattleTimeAttribute]
public class TutorialClass1 : TutorialClass
{
    public string Battle;

    public TutorialClass1(TutorialManager Manager) : base(Manager)
    {
    }

    public override void NextStep(int step)
    {
        // The step index comes from the manager. Values other than 0 to 3 match no case and do
        // nothing.
        switch (step)
        {
            case 0:
                //播放提示1
                GameUITool.SetActive(true, manager.ArrowTipsPos,manager.windowMaskPos);
                Sequence sequence = DOTween.Sequence();
                // Dims the screen and places the highlight cut before the TipShowDelay wait
                // begins, so the cut is visible before the tips appear.
                sequence.AppendCallback(() =>
                {
                    GameUITool.SetActive(true, manager.FullScreenTranslucentBlack);

                    GameObject windowCut = manager.CreatWindowCut("windowMask_2Enemies");
                    Vector2 screenPos1=Vector2.zero;
                    Vector2 screenPos2=Vector2.zero;
                    Vector2 centerScreenPos=Vector2.zero;
                    // Reads the first two entries of enemyList, so at least two enemies must exist
                    // when this callback runs. With fewer, the indexing throws.
                    screenPos1 = GameUITool.WorldPoint2ScreenPoint(GridManager.instance.enemyList[0].transform);
                    screenPos2 = GameUITool.WorldPoint2ScreenPoint(GridManager.instance.enemyList[1].transform);
                    // Midpoint of the two screen points, so one cut frames both enemies. For
                    // example, enemies at (200, 800) and (600, 1000) give a centre of (400, 900).
                    centerScreenPos=new Vector2((screenPos1.x+screenPos2.x)/2,(screenPos1.y+screenPos2.y)/2);
                    Vector2 localScreenPos = Vector2.zero;

                    // 获取相机的引用
                    Camera screenUICamera = GameObject.Find("UICamttr").GetComponent<Camera>();

                    // Converts the screen midpoint into windowMaskPos's local rect space through
                    // the camera found by the exact name "UICamttr". That object must exist, or
                    // GetComponent is called on null.
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(manager.windowMaskPos.GetComponent<RectTransform>(), centerScreenPos, screenUICamera, out localScreenPos);

                    // The converted point is in windowMaskPos's local space, so it is written to
                    // localPosition rather than position.
                    windowCut.gameObject.transform.localPosition = localScreenPos;
                }).AppendInterval(manager.TipShowDelay).AppendCallback(() =>
                {
                    GameUITool.SetActive(true, manager.GuideTips.gameObject);
                    manager.GuideTips.PlayAnimation(true);
                    manager.AddContentsToDialogue(manager.dialogueContent[0]);
                    manager.ShowGuideDialogueContent();
                }).AppendInterval(manager.Arrow_Tips_IntervalTime).AppendCallback(() =>
                {
                    // Assigning with = replaces any earlier PrintingFinished handler. The tap
                    // listener is therefore added only once the dialogue finishes printing, and a
                    // tap during printing does not advance through this path.
                    UIActions.PrintingFinished = () =>
                    {
                        FullScreenButon.onClick.AddListener(() =>
                        {
                            manager.ClearRedArrowChildren();
                            manager.ClearWindowPosChild();
                            // ChangeNextStep is deferred until the tips' shrink animation reports
                            // ShrinkBackEnd, so the next step never starts while the old tips are
                            // still closing.
                            manager.GuideTips.PlayAnimation(false).ShrinkBackEnd.AddListener(() =>
                            {
                                manager.ChangeNextStep();
                            });
                            // Removes every listener on the button, including this one, so a
                            // single tap advances exactly once. The next step adds its own
                            // listener again.
                            FullScreenButon.onClick.RemoveAllListeners();
                        });
                    };
                    // Runs after Arrow_Tips_IntervalTime, so the arrow appears only once the tips
                    // and dialogue have been up for that interval.
                    manager.CreatRedArrow("Arrow2Enemies");
                });
                break;
            //提示防御条
            case 1:
                // Unlike step 0, the cut is placed at once, outside the sequence. The defence bar
                // is located by tag, so an active object tagged "DefenceBar" must exist or the
                // next line throws.
                GameObject defenceCut = manager.CreatWindowCut("windowMask_DefenceBar");
                GameObject defenceBar = GameObject.FindGameObjectWithTag("DefenceBar");
                Vector2 defenceScreenPos = GameUITool.WorldPoint2ScreenPoint(defenceBar.transform);
                Vector2 defenceLocalPos = Vector2.zero;
                Camera uiCamera = GameObject.Find("UICamttr").GetComponent<Camera>();
                RectTransformUtility.ScreenPointToLocalPointInRectangle(manager.windowMaskPos.GetComponent<RectTransform>(), defenceScreenPos, uiCamera, out defenceLocalPos);
                defenceCut.gameObject.transform.localPosition = defenceLocalPos;
                // sequence was declared in case 0. All switch sections share one scope, so it is
                // reassigned here rather than redeclared.
                sequence = DOTween.Sequence();
                sequence.AppendInterval(manager.TipShowDelay).AppendCallback(() =>
                {
                    GameUITool.SetActive(true, manager.GuideTips.gameObject);
                    manager.GuideTips.PlayAnimation(true);
                    manager.AddContentsToDialogue(manager.dialogueContent[1]);
                    manager.ShowGuideDialogueContent();
                }).AppendInterval(manager.Arrow_Tips_IntervalTime).AppendCallback(() =>
                {
                    UIActions.PrintingFinished = () =>
                    {
                        FullScreenButon.onClick.AddListener(() =>
                        {
                            manager.ClearRedArrowChildren();
                            manager.ClearWindowPosChild();
                            manager.GuideTips.PlayAnimation(false).ShrinkBackEnd.AddListener(() =>
                            {
                                manager.ChangeNextStep();
                            });
                            FullScreenButon.onClick.RemoveAllListeners();
                        });
                    };
                    manager.CreatRedArrow("ArrowDefence");
                });
                break;
            //提示连击奖励条
            case 2:
                GameObject comboCut = manager.CreatWindowCut("windowMask_ComboRewardBar");
                // Found by the exact name "comboBar". Unlike steps 0 and 1, the cut copies the
                // bar's world position directly, with no screen-space conversion.
                GameObject comboBar = GameObject.Find("comboBar");
                Vector3 comboBarPos = comboBar.transform.position;
                comboCut.gameObject.transform.position = comboBarPos;
                sequence = DOTween.Sequence();
                sequence.AppendInterval(manager.TipShowDelay).AppendCallback(() =>
                {
                    GameUITool.SetActive(true, manager.GuideTips.gameObject);
                    manager.GuideTips.PlayAnimation(true);
                    manager.AddContentsToDialogue(manager.dialogueContent[2]);
                    manager.ShowGuideDialogueContent();
                }).AppendInterval(manager.Arrow_Tips_IntervalTime).AppendCallback(() =>
                {
                    UIActions.PrintingFinished = () =>
                    {
                        FullScreenButon.onClick.AddListener(() =>
                        {
                            manager.ClearRedArrowChildren();
                            manager.ClearWindowPosChild();
                            manager.GuideTips.PlayAnimation(false).ShrinkBackEnd.AddListener(() =>
                            {
                                manager.ChangeNextStep();
                            });
                            FullScreenButon.onClick.RemoveAllListeners();
                        });
                    };
                    manager.CreatRedArrow("ArrowComboBar");
                });
                break;
            //提示滑动瞄准射击
            case 3:
                sequence = DOTween.Sequence();
                sequence.AppendInterval(manager.TipShowDelay).AppendCallback(() =>
                {
                    GameUITool.SetActive(true, manager.GuideTips.gameObject);
                    manager.GuideTips.PlayAnimation(true);
                    manager.AddContentsToDialogue(manager.dialogueContent[3]);
                    manager.ShowGuideDialogueContent();
                    // This last step shows no highlight, so the cut and arrow containers switched
                    // on in step 0 are turned off here.
                    GameUITool.SetActive(false, manager.windowMaskPos, manager.ArrowTipsPos);
                }).AppendInterval(manager.Arrow_Tips_IntervalTime).AppendCallback(() =>
                {
                    // The shot-track guide and the sliding-finger animation appear after
                    // Arrow_Tips_IntervalTime.
                    GameUITool.SetActive(true, manager.shootTrackTutorial, manager.FingerSliding);
                }).AppendInterval(1.5f).AppendCallback(() =>
                {
                    // 1.5 s after the finger appears, the full-screen button stops catching
                    // raycasts, so touches reach the game and the player can aim.
                    FullScreenButon.image.raycastTarget = false;
                    TestGameManager.instance.SetInteractable(true);
                    // The dark overlay stays up until the aim line invokes CloseTutorial.
                    // Assigning with = replaces any earlier handler.
                    AimLine.CloseTutorial = () =>
                    {
                        manager.FullScreenTranslucentBlack.SetActive(false);
                    };
                });
                break;
        }
    }

    public override void Init()
    {
        base.Init();
        float t = 0;
        // Tweens a local float from 0 to 1 over 2 seconds purely as a timer. Only OnComplete
        // matters; it starts step 0 through the manager.
        DOTween.To(() => t, x => t = x, 1, 2).OnComplete(() =>
        {
            manager.DisplayNextTutorial();
        });
    }
}
