/*
 * Leads the player to upgrade a skill, then into the next battle tutorial. Step 0 points a finger
 * at GoUpgrade and shows dialogue entry 10. Clicking it opens the character stage, hides the
 * guides and advances. Step 1 highlights the skill-upgrade bar, shows entries 11 and 12, and arms
 * a full-screen tap after tipsStayTime. Step 2 prints the next line and, 0.5 s later, lifts the HP
 * upgrade card button and advances. Step 3 places the finger and stores lastStepTutorial, which
 * ends the tutorial and starts TutorialClass6_BattleLevel2 only when the manager invokes it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

class TutorialClass5_UpgradeMagicBall : TutorialClass
{
    public TutorialClass5_UpgradeMagicBall(TutorialManager tutorialManager) : base(tutorialManager)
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
        Sequence sequence;
        switch (step)
        {
            case 0:
                GameUITool.SetActive(true, manager.FullScreenTranslucentBlack, manager.GuideTips.gameObject, manager.GoUpgrade.gameObject,manager.animaThumbSpine.transform.GetChild(0).gameObject);
                manager.animaThumbSpine.gameObject.transform.position = manager.GoUpgrade.transform.position;    
                // Clears any overlay listeners left from earlier tutorials, so that during this
                // step only the GoUpgrade click advances.
                manager.FullScreenTranslucentBlack.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
                manager.GuideTips.PlayAnimation(true);
                manager.AddContentsToDialogue(manager.dialogueContent[10]);
                manager.ShowGuideDialogueContent();
                manager.GoUpgrade.onClick.AddListener(() =>
                {
                    AudioManager.Instance.Play(AudioManager.ButtonClick);
                    GameUIController.Instance.GotoCharacterStage();
                    GameUITool.SetActive(false, manager.GoUpgrade.gameObject, manager.animaThumbSpine.transform.GetChild(0).gameObject);

                    GameUITool.SetActive(false, manager.GuideTips.gameObject);
                    manager.ChangeNextStep();
                });
                break;
            //打开升级窗口
            case 1:
                GameUITool.SetActive(true, manager.windowMaskPos, manager.FullScreenTranslucentBlack,
                    manager.ArrowTipsPos);
                GameObject windowCut = manager.CreatWindowCut("windowMask_SkillUpgradeBar");
                // The object named "windowCutDefence" acts as a marker. The cut keeps its own x
                // and z and takes only the marker's y.
                GameObject windowCutPos = GameObject.Find("windowCutDefence");
                windowCut.transform.position = new Vector3(windowCut.transform.position.x,
                    windowCutPos.transform.position.y, windowCut.transform.position.z);
                sequence = DOTween.Sequence();
                sequence.AppendInterval(manager.TipShowDelay).AppendCallback(() =>
                {
                    GameUITool.SetActive(true, manager.GuideTips.gameObject);
                    manager.GuideTips.PlayAnimation(true);
                    manager.AddContentsToDialogue(manager.dialogueContent[11], manager.dialogueContent[12]);
                    manager.ShowGuideDialogueContent();
                }).AppendInterval(manager.tipsStayTime).AppendCallback(() =>
                {
                    FullScreenButon.onClick.AddListener(() =>
                    {
                        manager.ChangeNextStep();
                    });
                });
                break;
            case 2:
                manager.ShowGuideDialogueContent();
                // An int tween from 0 to 1 serves as a 0.5 s timer before the finger target is
                // raised.
                int t = 0;
                DOTween.To(() => t, x => t = x, 1, 0.5f).OnComplete(() =>
                {
                    Debug.Log("手指出现在升级按钮上");
                    // Requires an active object tagged "HpUpgradeCardButton", or the next line
                    // throws. It is lifted above the overlay and restored by RevertToOriginalPos
                    // in step 3's stored action.
                    GameObject hpButtonObj = GameObject.FindGameObjectWithTag("HpUpgradeCardButton");
                    manager.SetGameobjectOnTop(hpButtonObj.transform);
                    manager.ChangeNextStep();
                });
                break;
            //提示进入关卡
            case 3:
                GameUITool.SetActive(true, manager.animaThumbSpine.transform.GetChild(0).gameObject);
                GameUITool.SetRectPosAndSize(manager.animaThumbSpine,
                    TutorialUIData.animaThumbSpinePos, Vector2.zero);
                manager.ClearRedArrowChildren();
                // Nothing here runs the stored action. Step 3 waits until the manager invokes
                // lastStepTutorial.
                manager.lastStepTutorial = () =>
                {
                    ShowUpgradeSkillEffect();
                    sequence = DOTween.Sequence();
                    int interval = 1;
                    // One second after the effect, the manager advances, lifted objects are
                    // restored, and TutorialClass6_BattleLevel2 is entered with the number 5, in
                    // that order.
                    sequence.AppendInterval(interval).AppendCallback(() =>
                    {
                        manager.ChangeNextStep();
                        manager.RevertToOriginalPos();
                        EnterNextTutorial(new TutorialClass6_BattleLevel2(manager), 5);
                    });
                };
                break;
        }
    }

    private void ShowUpgradeSkillEffect()
    {
    }
}
