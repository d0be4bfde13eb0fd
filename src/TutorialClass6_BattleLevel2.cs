/*
 * Walks the player from the character screen into level 2's battle, one highlighted button per
 * step. Init asks the manager for the first step at once. Each NextStep case lifts a button above
 * the translucent mask and points the thumb at it. PointAt's one-shot click listener then restores
 * the button and asks the manager for the next step. Step 4 hides the mask and hands over to
 * Transfer2NextClass.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 升级之后（序号5）：从角色界面经战斗按钮、第一章、第二关，到开始战斗
/// </summary>
public class TutorialClass6_BattleLevel2 : TutorialClass
{
    public TutorialClass6_BattleLevel2(TutorialManager tutorialManager) : base(tutorialManager)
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
            //提示点击战斗按钮
            case 0:
                // The guide tips shown here stay up only until the first click, because PointAt's
                // listener hides them.
                GameUITool.SetActive(true, manager.FullScreenTranslucentBlack, manager.GuideTips.gameObject);
                manager.GuideTips.PlayAnimation(true);
                manager.AddContentsToDialogue(manager.dialogueContent[13]);
                manager.ShowGuideDialogueContent();
                // BattleBtn is fetched when step 0 runs, so the main menu's button must exist by
                // then.
                PointAt(manager.BattleBtn());
                break;
            //第一章
            case 1:
                PointAt(GameUIController.Instance.chapter.ChapterEnterMapBtn.gameObject);
                break;
            //第二关
            case 2:
                PointAt(manager.Chapter1Level2Button());
                break;
            //开始战斗
            case 3:
                PointAt(manager.fightBtn);
                break;
            // Fight pressed: the battle of level 2 takes over with the transfer class, index -5.
            case 4:
                GameUITool.SetActive(false, manager.FullScreenTranslucentBlack);
                EnterNextTutorial(new Transfer2NextClass(manager), -5);
                break;
        }
    }

    /// <summary>
    /// Lifts the button above the mask with the finger on it; its click puts it back and moves on
    /// one step.
    /// </summary>
    void PointAt(GameObject target)
    {
        manager.SetGameobjectOnTop(target.transform);
        tutorialObjects.Thumb.SetActive(true);
        tutorialObjects.ThumbParent.transform.position = target.transform.position;
        Button button = target.GetComponent<Button>();
        // The listener is declared before it is assigned so the lambda can remove itself. Without
        // that removal, a later click on the same button would advance the tutorial again.
        UnityAction onClick = null;
        onClick = () =>
        {
            button.onClick.RemoveListener(onClick);
            GameUITool.SetActive(false, tutorialObjects.Thumb, manager.GuideTips.gameObject);
            manager.RevertToOriginalPos();
            manager.ChangeNextStep();
        };
        button.onClick.AddListener(onClick);
    }
}
