/*
 * Drives the spell tutorial in two steps, starting when the two-second tween from Init calls
 * DisplayNextTutorial. Step 0 darkens the screen, points the thumb at the spell button and waits
 * until GraphicRaycasterCtr reports a press on the spell, which advances the step. Step 1 hides
 * the guide, moves the spell demo to the first enemy when there is one, plays it and lets the
 * player act again. The tutorial ends whenever AimLine invokes CloseTutorial.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 法术解锁后的第一场战斗（序号9）：手指指向法术按钮，点中后演示把法术放到敌人身上；下次瞄准时教程结束
/// </summary>
public class SpellSkillUseTTR : TutorialClass
{
    public SpellSkillUseTTR(TutorialManager tutorialManager) : base(tutorialManager)
    {
    }

    public override void Init()
    {
        base.Init();
        float t = 0;
        // A throwaway float tween that serves only as a two-second timer.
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
            //提示点击法术按钮
            case 0:
                GameUITool.SetActive(true, manager.FullScreenTranslucentBlack, manager.GuideTips.gameObject, tutorialObjects.Thumb);
                GameUITool.SetRectPosAndSize(tutorialObjects.ThumbParent, TutorialUIData.thumbPosOnSpell, Vector2.zero);
                // Turning off the full-screen button's raycast lets the press reach the real spell
                // button underneath.
                FullScreenButon.image.raycastTarget = false;
                manager.GuideTips.PlayAnimation(true);
                manager.AddContentsToDialogue(manager.dialogueContent[15]);
                manager.ShowGuideDialogueContent();
                GraphicRaycasterCtr.ActiveSpellAndNextStep = () =>
                {
                    manager.ChangeNextStep();
                };
                break;
            //演示施放到敌人身上
            case 1:
                GameUITool.SetActive(false, manager.FullScreenTranslucentBlack, manager.GuideTips.gameObject, tutorialObjects.Thumb);
                SpellAnimation spell = tutorialObjects.SpellAnimation.GetComponent<SpellAnimation>();
                if (GridManager.instance.enemyList.Count > 0)
                {
                    Vector2 enemyScreenPos = GameUITool.WorldPoint2ScreenPoint(GridManager.instance.enemyList[0].transform);
                    Vector2 enemyLocalPos = Vector2.zero;
                    Camera uiCamera = GameObject.Find("UICamttr").GetComponent<Camera>();
                    // The enemy's screen point is converted into the local space of the demo's
                    // enemy-position parent through the UI camera; with no enemies the demo keeps
                    // its existing position.
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(spell.EnemyPosParent.GetComponent<RectTransform>(), enemyScreenPos, uiCamera, out enemyLocalPos);
                    spell.SetEnemyPos(enemyLocalPos);
                }
                spell.SetActive(true);
                spell.PlayAnimation();
                TestGameManager.instance.SetInteractable(true);
                // The next aim ends the tutorial for good.
                AimLine.CloseTutorial = () =>
                {
                    spell.SetActive(false);
                    EnterNextTutorial(new EndTutorial(manager), 100);
                    manager.InitBeforeStartTutorial();
                };
                break;
        }
    }
}
