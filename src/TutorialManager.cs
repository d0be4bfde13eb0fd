/*
 * Runs a step-by-step tutorial whose progress is kept in the PlayerPrefs integer "Tutorial". One
 * TutorialManager survives scene loads. Awake picks a TutorialClass subclass for the stored value,
 * and Update compares that value with the current stage to call the class's Init once. The class
 * advances by calling ChangeNextStep, which bumps the static tutorialStep and forwards it to
 * NextStep, and it moves on through EnterNextTutorial, which stores a new value and swaps the
 * class. The manager owns the shared overlay objects (mask, arrows, tip bubble, finger and thumb
 * animations) that the classes show and hide. TutorialUIData chooses resource folders and
 * positions by screen aspect.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Step index inside the current class. SetTutorialClass resets it to 0 and ChangeNextStep
    /// increments it before passing it to NextStep.
    /// </summary>
    public static int tutorialStep = 0;
    /// <summary>
    /// One string per row of the current language package, filled by GetTutorialTipsContent on
    /// every class change and language reload.
    /// </summary>
    public string[] dialogueContent;
    /// <summary>
    /// parent, rect and sibling record where SetGameobjectOnTop took its object from. Only one
    /// object is tracked, so lifting a second one before RevertToOriginalPos overwrites the first
    /// one's saved place.
    /// </summary>
    private Transform parent;
    private Transform rect;
    private int sibling;

    /// <summary>
    /// The hidden fields below are filled at runtime by GetReferenceInGame, which looks up only
    /// those still null.
    /// </summary>
    [HideInInspector]
    public GameObject TutorialBattleTimeParent;
    [HideInInspector]
    public GameObject shootTrackTutorial;
    [HideInInspector]
    public GameObject FingerSliding;
    [HideInInspector]
    public GuideTipsCtr GuideTips;
    [HideInInspector]
    public GameObject windowMaskPos;
    [HideInInspector]
    public GameObject ArrowTipsPos;
    [HideInInspector]
    public GameObject tutorialTipsText;
    [HideInInspector]
    public GameObject FullScreenTranslucentBlack;
    [HideInInspector]
    public GameObject DefeatOthers;
    [HideInInspector]
    public GameObject animaThumbSpine;
    public float Arrow_Tips_IntervalTime = .3f;
    public float TipShowDelay = .2f;
    public float ThumbDelay = .3f;
    public float tipsStayTime = .5f;
    [HideInInspector]
    public GameObject BounceTrack;
    [HideInInspector]
    public Button GoUpgrade;
    [HideInInspector]
    public GameObject GuideTipsPos;
    /// <summary>
    /// GetTipsPackage chooses one of these by language ID. Each must have a public field named
    /// dataArray whose rows expose a Content property, because they are read through reflection.
    /// </summary>
    public TutorialEn tutorialTipsEn;
    public TutorialZh tutorialTipsZh;
    public TutorialFan tutorialTipsFan;
    public TutorialFa tutorialTipsFa;
    public TutorialDe tutorialTipsDe;
    public TutorialXiBanYa tutorialTipsXiBanYa;
    public TutorialPuTaoYa tutorialTipsPuTaoYa;
    public TutorialTuerQi tutorialTipsTuerQi;
    public TutorialRussian tutorialTipsRussian;
    [HideInInspector]
    public GameObject fightBtn;
    /// <summary>
    /// Set by the first Awake. Every later copy is destroyed after handing its scene's objects to
    /// this one.
    /// </summary>
    public static TutorialManager Instance;
    private TutorialClass tutorialClass;
    /// <summary>
    /// TipsPos holds the guide-position prefabs loaded for the current stored value. curTips is the
    /// index CreatGuidePos uses next.
    /// </summary>
    GameObject[] TipsPos;
    private int curTips;

    public GameObject Chapter1Level1Button()
    {
        return GameObject.FindGameObjectWithTag("TutorialFirstButton");
    }
    public GameObject Chapter1Level2Button()
    {
        return GameObject.FindGameObjectWithTag("TutorialSecondButton");
    }

    public GameObject BattleBtn()
    {
        return GameUIController.Instance.bottomPanel.chooseLevel.button.gameObject;
    }

    public GameObject ThumbMainMenu()
    {
        return GameObject.Find("ThumbMainMenu");
    }

    public GameObject TutorialTipsInMainMenu()
    {
        return GameObject.Find("TutorialTips");
    }

    /// <summary>
    /// Built fresh on every read. It assumes the manager has no more than two children, the two
    /// that CloseTutorialCanvas and OpenTutorialCanvas toggle.
    /// </summary>
    public GameObject[] ChildrenObjects
    {
        get
        {
            GameObject[] result = new GameObject[2];
            for (int i = 0; i < transform.childCount; i++)
            {
                result[i] = transform.GetChild(i).gameObject;
            }
            return result;
        }
    }

    public TutorialClass TutorialClass
    {
        get
        {
            return tutorialClass;
        }
    }
    //當情況滿足時，開始進行教學相關設計
    private bool hasShowNewBieAwardTTR = false;
    /// <summary>
    /// Stored value 3 is the value Awake maps to TutorialClass4_MainScene. The other numbered
    /// properties follow the same mapping.
    /// </summary>
    public bool NewBieAwardTTR
    {
        get
        {
            return PlayerPrefs.GetInt("Tutorial") == 3;
        }
    }
    private bool hasExecuteUpgradeTTR = false;
    public bool StepUpgrade
    {
        get
        {
            return PlayerPrefs.GetInt("Tutorial") == 4;
        }
    }
    private bool hasExecuteGo2Level2TTR = false;
    public bool StepGotoLevel2
    {
        get
        {
            return PlayerPrefs.GetInt("Tutorial") == 5;
        }
    }
    private bool hasShowUnlockSkillAtLevel3 = false;

    public bool ShowUnlockMagicBallSkill
    {
        get
        {
            return PlayerPrefs.GetInt("Tutorial") == 6;
        }
    }
    private bool hasShowUnlockSkillAtLevel10 = false;
    public bool ShowUnlockSpellSkill
    {
        get
        {
            // All three conditions must hold: stored value 8, the Level10 record set to "Passed",
            // and the level-choosing stage showing.
            return PlayerPrefs.GetInt("Tutorial") == 8 && PlayerPrefs.GetString("Level10") == "Passed" && StageState.stageName == StageState.StageName.ChooseLevel;
        }
    }
    private bool hasShowMagicBallTTR = false;
    public bool MagicBallTTRAtLevel4
    {
        get
        {
            return PlayerPrefs.GetInt("Tutorial") == 7;
        }
    }
    public bool ChooseLevelStage
    {
        get
        {
            return StageState.stageName == StageState.StageName.ChooseLevel;
        }
    }
    public bool Level4Stage
    {
        get
        {
            return StageState.stageName == StageState.StageName.BattleTimeLevel4;
        }
    }

    /// <summary>
    /// Strict comparison: with UnlockMagicSkillLevel at 2, a curLevelIndex of 2 gives false and 3
    /// gives true.
    /// </summary>
    public bool PassLevel3
    {
        get
        {
            return GameContext.Instance.GetUserProfiles().curLevelIndex > GameContext.Instance.UnlockMagicSkillLevel;
        }
    }

    public bool Level11Stage
    {
        get
        {
            return StageState.stageName == StageState.StageName.BattleTimeLevel11;
        }
    }

    private bool hasShowSpellTTR = false;

    public bool SpellSkillTTRAtLevel11
    {
        get
        {
            return PlayerPrefs.GetInt("Tutorial") == 9;
        }
    }

    /// <summary>
    /// The class folder number is one above the stored value. For example, a stored 2 on a 16:9
    /// screen gives "GuideTipsPos/16_9/Class3", the folder for TutorialClass3.
    /// </summary>
    public string TipsPosPrefabPath
    {
        get
        {
            if (TutorialUIData.Is18_9)
            {
                string classNumber = (PlayerPrefs.GetInt("Tutorial") + 1).ToString();
                return "GuideTipsPos/18_9/Class" + classNumber;
            }
            else
            {
                string classNumber = (PlayerPrefs.GetInt("Tutorial") + 1).ToString();
                return "GuideTipsPos/16_9/Class" + classNumber;
            }
        }
    }

    /// <summary>
    /// The absolute value is used, so 0 through 4 and -1 through -4 count. -5 becomes 5 and fails,
    /// as does 100.
    /// </summary>
    public bool IsPrimeTutorial
    {
        get
        {
            return Mathf.Abs(PlayerPrefs.GetInt("Tutorial")) <= 4;
        }
    }

    /// <summary>
    /// Init hides the mask, so this reads true only after a step has shown the mask again.
    /// </summary>
    public bool HasTutorialThisLevel
    {
        get
        {
            return FullScreenTranslucentBlack.activeInHierarchy;
        }
    }

    /// <summary>
    /// Assigned in ShowNewBieAward. While it is non-null, Update skips its upgrade branch and this
    /// click listener starts Init instead. It is never cleared, so that branch stays off for the
    /// rest of the run.
    /// </summary>
    private UnityAction enterUpgradeTutorial;

    internal UnityAction lastStepTutorial;
    static bool fullScreenClickResponse;
    public static bool FullScreenClickResponse
    {
        get
        {
            return fullScreenClickResponse;
        }
        set
        {
            fullScreenClickResponse = value;
        }
    }

    void Awake()
    {
        // GameObject.Find and FindGameObjectWithTag return only active objects, so the lookups
        // must run before InactiveAllTutorialObjectsAtStart hides those objects. The TutorialClass
        // constructor also reads the mask's Button.
        GetReferenceInGame();
        if (Instance == null)
        {
            Instance = this;
            // Keeps the manager and its child canvases alive across scene loads.
            DontDestroyOnLoad(gameObject);
            InactiveAllTutorialObjectsAtStart();
            // A base instance is created first so that tutorialClass is set even when the stored
            // value matches no case below. That instance's NextStep only clears the mask's click
            // listeners.
            tutorialClass = new TutorialClass(this);
            // Writing 100 makes the switch below choose EndTutorial.
            if(GameContext.Instance.isFullUnlock || GameContext.Instance.skipTutorial)
            {
                PlayerPrefs.SetInt("Tutorial1", 1);
                PlayerPrefs.SetInt("Tutorial", 100);
            }
            switch (PlayerPrefs.GetInt("Tutorial"))
            {
                case 0:
                    SetTutorialClass(new TutorialClass1(this));
                    break;
                case 1:
                    SetTutorialClass(new TutorialClass2_MainScene(this));
                    break;
                case 2:
                    SetTutorialClass(new TutorialClass3(this));
                    break;
                case 3:
                    SetTutorialClass(new TutorialClass4_MainScene(this));
                    break;
                case 4:
                    SetTutorialClass(new TutorialClass5_UpgradeMagicBall(this));
                    break;
                case 5:
                    SetTutorialClass(new TutorialClass6_BattleLevel2(this));
                    break;
                case 6:
                    SetTutorialClass(new UnlockNewSkillTutorial_MainScene(this));
                    break;
                case 7:
                    SetTutorialClass(new MagicBallUsingTTR(this));
                    break;
                case 8:
                    SetTutorialClass(new UnlockSpellSkill_MainScene(this));
                    break;
                case 9:
                    SetTutorialClass(new SpellSkillUseTTR(this));
                    break;
                case -5:
                    SetTutorialClass(new Transfer2NextClass(this));
                    break;
                case 100:
                    SetTutorialClass(new EndTutorial(this));
                    break;
            }
        }
        else if (Instance != this)
        {
            // The kept instance picks up the objects of the new scene in place of the unloaded ones.
            Instance.GetReferenceInGame();
            Destroy(gameObject);
        }
        // On the duplicate path this runs on the copy being destroyed, so a scene load does not
        // reset the kept instance's curTips.
        LoadAllTipsPosGameobjects();
    }

    private void LoadAllTipsPosGameobjects()
    {
        // Restarting at 0 makes the next SetGuidePos use the first prefab loaded.
        curTips = 0;
        TipsPos = Resources.LoadAll<GameObject>(TipsPosPrefabPath);
    }

    /// <summary>
    /// Step 0 is shown through DisplayNextTutorial. The first call here therefore shows step 1.
    /// </summary>
    internal void ChangeNextStep()
    {
        tutorialStep++;
        DisplayTutorial(tutorialStep);
    }

    void Start()
    {

    }

    /// <summary>
    /// Polled every frame. Each branch calls Init on whatever class is current, so it relies on
    /// Awake or EnterNextTutorial having chosen the class that matches the stored value.
    /// </summary>
    void Update()
    {
        if (NewBieAwardTTR && ChooseLevelStage && !hasShowNewBieAwardTTR)
        {
            InitBeforeStartTutorial();
            hasShowNewBieAwardTTR = true;
        }
        if (StepUpgrade && !hasExecuteUpgradeTTR && enterUpgradeTutorial == null)
        {
            InitBeforeStartTutorial();
            hasExecuteUpgradeTTR = true;
        }
        if (StepGotoLevel2 && !hasExecuteGo2Level2TTR)
        {
            // The stage is switched before Init so the step starts on the stage it points at.
            GameUIController.Instance.GotoCharacterStage();
            InitBeforeStartTutorial();
            hasExecuteGo2Level2TTR = true;
        }
        if (ShowUnlockMagicBallSkill && !hasShowUnlockSkillAtLevel3 && ChooseLevelStage && PassLevel3)
        {
            InitBeforeStartTutorial();
            hasShowUnlockSkillAtLevel3 = true;
        }
        if (MagicBallTTRAtLevel4 && Level4Stage && !hasShowMagicBallTTR)
        {
            hasShowMagicBallTTR = true;
            InitBeforeStartTutorial();
        }
        if (ShowUnlockSpellSkill && !hasShowUnlockSkillAtLevel10 && ChooseLevelStage)
        {
            InitBeforeStartTutorial();
            hasShowUnlockSkillAtLevel10 = true;
        }

        if (SpellSkillTTRAtLevel11 && Level11Stage && !hasShowSpellTTR)
        {
            hasShowSpellTTR = true;
            InitBeforeStartTutorial();
        }
    }

    /// <summary>
    /// Only null fields are looked up again. Unity objects destroyed by a scene unload compare
    /// equal to null, so references into an unloaded scene are replaced with the new scene's
    /// objects.
    /// </summary>
    internal void GetReferenceInGame()
    {
        //能较快找到的引用（包含在自身预制体中的）
        if (windowMaskPos == null)
        {
            windowMaskPos = GameObject.Find("windowMaskPos");
        }
        if (shootTrackTutorial == null)
        {
            shootTrackTutorial = GameObject.Find("shootTrack");
        }
        if (FingerSliding == null)
        {
            FingerSliding = GameObject.Find("Thumb");
        }
        if (GuideTips == null)
        {
            // Passing true includes inactive children, so GuideTips is found even when hidden,
            // unlike the Find lookups.
            GuideTips = GetComponentInChildren<GuideTipsCtr>(true);
        }
        if (ArrowTipsPos == null)
        {
            ArrowTipsPos = GameObject.Find("ArrowTipsPos");
        }
        if (tutorialTipsText == null)
        {
            tutorialTipsText = GameObject.FindGameObjectWithTag("TutorialTipsText");
        }
        if (FullScreenTranslucentBlack == null)
        {
            FullScreenTranslucentBlack = GameObject.FindGameObjectWithTag("TutorialPanel");
        }

        if (DefeatOthers == null)
        {
            DefeatOthers = GameObject.FindGameObjectWithTag("DefeatOthers");
        }

        if (TutorialBattleTimeParent == null)
        {
            TutorialBattleTimeParent = GameObject.Find("TutorialGameTime");
        }

        if (animaThumbSpine == null)
        {
            animaThumbSpine = GameObject.Find("ThumbMainMenu");
        }

        if (fightBtn == null)
        {
            fightBtn = GameObject.Find("fightBtn");
        }
        if (BounceTrack == null)
        {
            BounceTrack = GameObject.Find("BounceTrack");
        }
        if (GoUpgrade == null)
        {
            // While GoUpgrade is null, an active object named GoUpgrade must exist, because
            // GetComponent is called directly on the Find result.
            GoUpgrade = GameObject.Find("GoUpgrade").GetComponent<Button>();
        }

        if (GuideTipsPos == null)
        {
            GuideTipsPos = GameObject.Find("GuideTipsPos");
        }
    }

    public void InitBeforeStartTutorial()
    {
        tutorialClass.Init();
    }

    public void DisplayNextTutorial()
    {
        DisplayTutorial(tutorialStep);
    }

    /// <summary>
    /// The stored value must already be written. LoadAllTipsPosGameobjects reads it through
    /// TipsPosPrefabPath, which is why EnterNextTutorial stores the value before calling this.
    /// </summary>
    public void SetTutorialClass(TutorialClass tutorialClass)
    {
        this.tutorialClass = tutorialClass;
        tutorialStep = 0;
        dialogueContent = GetTutorialTipsContent();
        LoadAllTipsPosGameobjects();
        fullScreenClickResponse = false;
    }

    void DisplayTutorial(int step)
    {
        tutorialClass.NextStep(step);
    }

    public void AddContentsToDialogue(params string[] str)
    {
        TextTyperCtr textTyperCtr = tutorialTipsText.GetComponent<TextTyperCtr>();
        textTyperCtr.AddDialogueContent(str);
    }

    public void ShowGuideDialogueContent()
    {
        TextTyperCtr textTyperCtr = tutorialTipsText.GetComponent<TextTyperCtr>();
        textTyperCtr.ShowNextContent();
        GameUITool.Log("==============================" + tutorialClass.ToString() + "==============" + PlayerPrefs.GetInt("Tutorial"));
        GameUITool.Log("==============================" + TipsPosPrefabPath);
    }

    public TextTyperCtr GuideTyperCtr
    {
        get
        {
            return tutorialTipsText.GetComponent<TextTyperCtr>();
        }
    }

    /// <summary>
    /// GuideTips is first moved under the mask so that ClearGuidPos, which destroys the old
    /// position object, does not destroy the bubble with it. The bubble is then placed at the
    /// origin of the next position prefab.
    /// </summary>
    internal void SetGuidePos()
    {
        GuideTips.GetComponent<RectTransform>().SetParent(FullScreenTranslucentBlack.GetComponent<RectTransform>());
        ClearGuidPos();
        GameObject posObj = CreatGuidePos();
        GuideTips.GetComponent<RectTransform>().SetParent(posObj.GetComponent<RectTransform>());
        GuideTips.GetComponent<RectTransform>().localPosition = Vector2.zero;
    }

    public void PrintNextDialogueContent()
    {
        tutorialTipsText.GetComponent<TextTyperCtr>().ShowNextContent();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount does not shrink during the loop
    /// and every child is visited.
    /// </summary>
    void ClearGuidPos()
    {
        if (GuideTipsPos.transform.childCount > 0)
        {
            for (int i = 0; i < GuideTipsPos.transform.childCount; i++)
            {
                Destroy(GuideTipsPos.transform.GetChild(i).gameObject);
            }
        }
    }
    /// <summary>
    /// Each call uses one prefab in load order. A class may call SetGuidePos no more times than its
    /// folder has prefabs.
    /// </summary>
    GameObject CreatGuidePos()
    {
        GameObject tips = Instantiate(TipsPos[curTips], GuideTipsPos.transform);
        curTips++;
        return tips;
    }

    void SetActive(bool active, params GameObject[] objects)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(active);
        }
    }

    /// <summary>
    /// The object is moved under TutorialFirstButtonPos and made the last sibling so it draws above
    /// the other children there. SetParent keeps world scale by default, so localScale is reset to
    /// one.
    /// </summary>
    public Transform SetGameobjectOnTop(Transform rect)
    {
        Transform parentPos = GameObject.Find("TutorialFirstButtonPos").transform;
        this.rect = rect;
        parent = rect.parent.GetComponent<Transform>();
        sibling = rect.GetSiblingIndex();
        rect.SetParent(parentPos);
        rect.localScale = Vector3.one;
        rect.SetAsLastSibling();
        GameUITool.Log("on the top");
        return rect;
    }

    public void RevertToOriginalPos()
    {
        rect.SetParent(parent);
        rect.SetSiblingIndex(sibling);
    }

    /// <summary>
    /// The typer's cached lines are cleared first so that text already queued in the old language
    /// is not shown.
    /// </summary>
    public void ReloadTutorialLanguage()
    {
        tutorialTipsText.GetComponent<TextTyperCtr>().CleanDialogueCache();
        dialogueContent = GetTutorialTipsContent();
    }

    /// <summary>
    /// Reads each row's Content in row order. A package with three rows yields three strings.
    /// </summary>
    string[] GetTutorialTipsContent()
    {
        var tipsPackage = GetTipsPackage();
        //对应findfield好象得让下面的字段食public才能实现
        System.Array contents = (System.Array)tipsPackage.GetType().GetField("dataArray").GetValue(tipsPackage);
        var len = contents.Length;
        string[] tipsContents = new string[len];
        for (int i = 0; i < len; i++)
        {
            var row = contents.GetValue(i);
            var type = row.GetType();
            tipsContents[i] = type.GetProperty("Content").GetValue(row, null).ToString();
        }
        return tipsContents;
    }

    /// <summary>
    /// Language IDs as every language table has them (3 Fa, 4 De). An unknown ID returns null.
    /// </summary>
    UnityEngine.Object GetTipsPackage()
    {
        switch (LanguageIDRecord.LanguageID)
        {
            case 0:
                return tutorialTipsEn;

            case 1:
                return tutorialTipsZh;

            case 2:
                return tutorialTipsFan;

            case 3:
                return tutorialTipsFa;

            case 4:
                return tutorialTipsDe;

            case 5:
                return tutorialTipsXiBanYa;

            case 6:
                return tutorialTipsPuTaoYa;

            case 7:
                return tutorialTipsTuerQi;

            case 8:
                return tutorialTipsRussian;
            default:
                return null;
        }
    }


    /// <summary>
    /// The 500 coins and 10 stones are added to the display dictionary and to the profile, and the
    /// profile is saved before the panel appears. A full-screen click refreshes the user info and
    /// then starts Init of the current class.
    /// </summary>
    internal void ShowNewBieAward()
    {
        AwardsForPlayer awards = new AwardsForPlayer();
        awards.contentInfoDic.Add(AwardsForPlayer.AwardItem.coin, 500);
        awards.contentInfoDic.Add(AwardsForPlayer.AwardItem.greenStone, 10);
        GameContext.Instance.GetUserProfiles().Gold += 500;
        GameContext.Instance.GetUserProfiles().dmgStone += 10;
        GameContext.Instance.SaveUserProfiles();
        var asset = FindObjectOfType<PlayerGetAssetDisplay>();
        AudioManager.Instance.Play(AudioManager.AudioName.Achievement);
        asset.SetActive().SetAwardsContent(awards).SetContentsImageInfo().SetTextDisplay(2).SetFly(false).Wait()
            .FullScreenClick.AddListener(enterUpgradeTutorial = new UnityAction(() =>
            {
                GameUIController.Instance.RefreshUserInfo();
                InitBeforeStartTutorial();
            }));
    }

    /// <summary>
    /// The unlock prefab goes under the panel's first child at sibling index 1 and is handed to the
    /// panel's pool. ShowUnlockNewSkillAtLevel10 does the same with the spell prefab.
    /// </summary>
    internal void ShowUnlockNewSkillAtLevel3()
    {
        PlayerGetAssetDisplay ui = FindObjectOfType<PlayerGetAssetDisplay>();
        ui.SetActive().SetTextDisplay(3);
        GameObject go = Instantiate(Resources.Load("NewSkill/UnlockMagicBall"), ui.transform.GetChild(0).transform) as GameObject;
        go.transform.SetSiblingIndex(1);
        ui.PutObjectToThePool(go);
    }

    internal void ShowUnlockNewSkillAtLevel10()
    {
        PlayerGetAssetDisplay ui = FindObjectOfType<PlayerGetAssetDisplay>();
        ui.SetActive().SetTextDisplay(3);
        GameObject go = Instantiate(Resources.Load("NewSkill/UnlockSpell"), ui.transform.GetChild(0).transform) as GameObject;
        go.transform.SetSiblingIndex(1);
        ui.PutObjectToThePool(go);
    }

    /// <summary>
    /// Only the thumb animation's first child is hidden. The animation object itself stays active.
    /// </summary>
    internal void InactiveAllTutorialObjectsAtStart()
    {
        GameUITool.SetActive(false,
            BounceTrack,
            shootTrackTutorial,
            FingerSliding,
            windowMaskPos,
            ArrowTipsPos,
            GuideTips.gameObject,
            GoUpgrade.gameObject,
            FullScreenTranslucentBlack,
            DefeatOthers,
            animaThumbSpine.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// A null path returns at once and leaves any current cut-out in place. Otherwise old cut-outs
    /// are removed and the prefab loads from the aspect folder, for example "WindowMask/16_9/" plus
    /// path.
    /// </summary>
    public GameObject CreatWindowCut(string path)
    {
        if (path == null)
            return null;
        ClearWindowPosChild();
        GameObject windowCutOut = Instantiate(Resources.Load(TutorialUIData.WindowMaskPath + path), windowMaskPos.transform) as GameObject;
        Debug.Log(windowCutOut);
        return windowCutOut;
    }

    /// <summary>
    /// Works like CreatWindowCut, using the arrow folder and ArrowTipsPos.
    /// </summary>
    public GameObject CreatRedArrow(string path)
    {
        if (path == null)
            return null;
        ClearRedArrowChildren();
        return Instantiate(Resources.Load(TutorialUIData.RedArrow + path), ArrowTipsPos.transform) as GameObject;
    }

    internal void ClearRedArrowChildren()
    {
        if (ArrowTipsPos.transform.childCount > 0)
        {
            for (int i = 0; i < ArrowTipsPos.transform.childCount; i++)
            {
                Destroy(ArrowTipsPos.transform.GetChild(i).gameObject);
            }
        }
    }

    internal void ClearWindowPosChild()
    {
        if (windowMaskPos.transform.childCount > 0)
        {
            for (int i = 0; i < windowMaskPos.transform.childCount; i++)
            {
                Destroy(windowMaskPos.transform.GetChild(i).gameObject);
            }
        }
    }
}

/// <summary>
/// Supplies resource folders and screen positions that depend on whether Is18_9 holds.
/// </summary>
public static class TutorialUIData
{
    public static string TipsPos
    {
        get
        {
            if (Is18_9)
                return "GuideTipsPos/18_9";
            else
                return "GuideTipsPos/16_9";
        }
    }

    public static string WindowMaskPath
    {
        get
        {
            if (Is18_9)
                return "WindowMask/18_9/";
            else
                return "WindowMask/16_9/";
        }
    }

    public static string RedArrow
    {
        get
        {
            if (Is18_9)
                return "RedArrow/18_9/";
            else
                return "RedArrow/16_9/";
        }
    }

    public static bool iphoneX;
    /// <summary>
    /// Computed on every read. A 1080x2160 screen gives exactly 0.5 and counts as true, while
    /// 1080x1920 gives 0.5625 and counts as false.
    /// </summary>
    public static bool Is18_9//16*9的另一种设置选择
    {
        get
        {
            float screenApsect = (Screen.width * 1.0f) / (Screen.height * 1.0f);//宽高比
            GameUITool.Log("screen aspect ration is " + Screen.width + "/" + Screen.height);
            if (screenApsect <= .5f)
                return true;
            else
                return false;
        }
    }

    internal static Vector2 animaThumbSpinePos
    {
        get
        {
            if (Is18_9)
                return new Vector2(-188F, -491f);
            else
                return new Vector2(-191f, -413f);
        }
    }
    public static Vector2 arrowPos_ShowEnemy = new Vector2(225 + 19f, 179 + 23f);
    public static Vector2 arrowPos_ShowPlayerDefence = new Vector2(198f, -428f);
    /// <summary>
    /// Unlike the properties above, these static fields are computed once, when the class is first
    /// used, so Is18_9 is checked only at that moment.
    /// </summary>
    public static Vector2 arrowPos_ComboReward = Is18_9 ? new Vector2(198f, 401f + 95f) : new Vector2(198f, 401f);
    public static Vector2 tutorialTipsPos_UpgradeCharacter = new Vector2(-188f, -39f);
    public static Vector2 thumbPosOnMagicBall = Is18_9 ? new Vector2(-228f, -463f - 80f) : new Vector2(-220, -463f);
    public static Vector2 thumbPosOnSpell = new Vector2(228f, -456f);
}

/// <summary>
/// Base for every tutorial stage. Subclasses override NextStep and Init and reach the shared
/// objects through manager. The constructor needs the manager's mask to exist already.
/// </summary>
public class TutorialClass
{
    /// <summary>
    /// A value-type field, so Init overwrites its copy of each reference on every call.
    /// </summary>
    public struct TutorialObject
    {
        //共享的变量记得清空
        public GameObject BounceTrack;
        public GameObject ShootTrack;
        public GameObject SlidingFinger;
        public GameObject Thumb;
        public GameObject ThumbParent;
        public GameObject FullScreenBlackMask;
        public GameObject GameTipsParent;
        public GameObject SpellAnimation;
    }

    protected TutorialManager manager;
    protected Button FullScreenButon;
    public TutorialObject tutorialObjects;
    public TutorialClass(TutorialManager tutorialManager)
    {
        manager = tutorialManager;
        FullScreenButon = manager.FullScreenTranslucentBlack.GetComponent<Button>();
    }

    /// <summary>
    /// Overrides that call this first begin each step with no click handlers left over from the
    /// previous one.
    /// </summary>
    public virtual void NextStep(int step)
    {
        FullScreenButon.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Fills tutorialObjects with the manager's shared objects, hides them all, and makes the mask take
    /// raycasts, so steps start from a blank screen that blocks input.
    /// </summary>
    public virtual void Init()
    {
        //注意清空，下面是引用
        tutorialObjects.BounceTrack = manager.BounceTrack;
        tutorialObjects.FullScreenBlackMask = manager.FullScreenTranslucentBlack;
        tutorialObjects.GameTipsParent = manager.GuideTips.gameObject;
        tutorialObjects.ShootTrack = manager.shootTrackTutorial;
        tutorialObjects.SlidingFinger = manager.FingerSliding;
        tutorialObjects.Thumb = manager.animaThumbSpine.transform.GetChild(0).gameObject;
        tutorialObjects.ThumbParent = manager.animaThumbSpine.gameObject;
        // Passing true finds the SpellAnimation even when it is inactive.
        tutorialObjects.SpellAnimation = manager.GetComponentInChildren<SpellAnimation>(true).gameObject;
        InActiveAllTutorialObjects();
        // Lets the mask take raycasts so it blocks clicks on the UI beneath it.
        FullScreenButon.image.raycastTarget = true;
        // A Unity object converts to false when it is null or destroyed, so this test skips a
        // missing test manager.
        if(TestGameManager.instance)
        {
            TestGameManager.instance.SetInteractable(false);
        }
    }

    /// <summary>
    /// Unlike InactiveAllTutorialObjectsAtStart, this leaves ArrowTipsPos active and also hides the
    /// SpellAnimation.
    /// </summary>
    protected void InActiveAllTutorialObjects()
    {
        GameUITool.SetActive(false,
            manager.BounceTrack,
            manager.shootTrackTutorial,
            manager.FingerSliding,
            manager.windowMaskPos,
            manager.GuideTips.gameObject,
            manager.GoUpgrade.gameObject,
            manager.FullScreenTranslucentBlack,
            manager.DefeatOthers,
            manager.animaThumbSpine.transform.GetChild(0).gameObject);
        manager.GetComponentInChildren<SpellAnimation>(true).SetActive(false);
    }

    /// <summary>
    /// The arrows and cut-outs of the current step are removed before the next step is shown.
    /// </summary>
    protected void Change2NextStep()
    {
        manager.ClearRedArrowChildren();
        manager.ClearWindowPosChild();
        manager.ChangeNextStep();
    }

    /// <summary>
    /// For example, EnterNextTutorial(new TutorialClass3(manager), 2) stores 2, then loads the
    /// Class3 guide positions and resets the step to 0.
    /// </summary>
    public void EnterNextTutorial(TutorialClass tutorialClass, int classStep)
    {
        PlayerPrefs.SetInt("Tutorial", classStep);
        manager.SetTutorialClass(tutorialClass);
    }

    public void Show(params GameObject[] objs)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].SetActive(true);
        }
    }

    /// <summary>
    /// Hides the manager's two child canvases. OpenTutorialCanvas shows the same two again.
    /// </summary>
    public void CloseTutorialCanvas()
    {
        GameUITool.SetActive(false, manager.ChildrenObjects[0], manager.ChildrenObjects[1]);
    }

    public void OpenTutorialCanvas()
    {
        GameUITool.SetActive(true, manager.ChildrenObjects[0], manager.ChildrenObjects[1]);
    }
}
