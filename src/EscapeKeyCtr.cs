/*
 * Turns Escape and C key presses into back navigation. Other scripts push UnityAction callbacks
 * with AddDirections, and each qualifying press pops the most recently pushed one and runs it, so
 * screens close in the reverse of the order they opened. Start adds one callback that opens the
 * confirm-exit window, but only when the battle scene is loaded at level index 0 or 1. At other
 * levels, presses in the battle scene are ignored unless the pause image is showing and the level
 * has no tutorial. PopOut, ClearAllDirections and IsEmpty let callers drop or check entries
 * without running them.
 */
using SolbeLor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public partial class EscapeKeyCtr : Singleton<EscapeKeyCtr>
{
    /// <summary>
    /// Last in, first out: the callback pushed most recently is the first one a key press runs.
    /// </summary>
    private Stack<UnityAction> BackKeyDirections = new Stack<UnityAction>();
    public Directions directions;
    /// <summary>
    /// Set only in Start, and only in the battle scene at level index 0 or 1. While it is true,
    /// Update skips the pause-image and tutorial checks in every scene.
    /// </summary>
    private bool level1Or0;
    private Dictionary<Directions, UnityAction> escapeActions;
    private Camera worldCam;
    /// <summary>
    /// Read and written only through the Back2MainPageDirInStack property, and it starts at 0.
    /// </summary>
    private int back2MainPageDirInStack;

    public int Back2MainPageDirInStack
    {
        get { return back2MainPageDirInStack; }
        set { back2MainPageDirInStack = value; }
    }

    private void Start()
    {
        // The check runs once. At any level other than 0 and 1, level1Or0 stays false and nothing
        // is pushed here.
        if (gameObject.scene.name == "xh3_battleScene")
        {
            //当前关卡和教程关卡
            if (GameContext.Instance.GetUserProfiles().curGameLevelIndex == 0 || GameContext.Instance.GetUserProfiles().curGameLevelIndex == 1)
            {
                level1Or0 = true;
                EscapeKeyCtr.Instance.AddDirections(() =>
                {
                    // Needs an object named CanvasTutorial in the scene. The window is parented
                    // there and moved to last sibling so it draws on top, and its PopOut pushes
                    // the callback that closes it.
                    GameObject exitObj = Instantiate(Resources.Load("Prefabs/ConfirmExitWindow"), GameObject.Find("CanvasTutorial").transform) as GameObject;
                    exitObj.transform.SetAsLastSibling();
                    exitObj.GetComponent<ExcitGameCtr>().PopOut();
                });
            }
        }
    }

    private void Update()
    {
        //当打不是过关界面+按下esc
        if (Input.GetKeyDown(KeyCode.Escape)
            && Singleton<GameStateViewer>.Instance.gameState != GameState.Clearing)
        {
            // ------------------第一关 和 教程关-------------------------
            if (level1Or0)
            {
                if (gameObject.scene.name == "xh3_battleScene")
                {
                    //获取按钮逻辑
                    UnityAction action = GetNextDirection();
                    if (action != null)
                    {
                        action();
                    }
                }
                else
                {
                    UnityAction action = GetNextDirection();
                    if (action != null)
                    {
                        action();
                    }
                }
            }
            //------非第一和教程关------
            else
            {
                bool pauseImageShown = false;
                BattlePauseButton pauseButton = FindObjectOfType<BattlePauseButton>();
                // pauseImageShown ends up true only when a BattlePauseButton exists and its
                // ImageClear returns false. A missing button counts as not shown.
                if (pauseButton == null || pauseButton.ImageClear())
                {
                    pauseImageShown = false;
                }
                else if (pauseButton != null && !pauseButton.ImageClear())
                {
                    pauseImageShown = true;
                }

                //如果是关卡内 
                if (gameObject.scene.name == "xh3_battleScene")
                {
                    // Returning here ends Update for this frame, so a C press in the same frame is
                    // not handled either.
                    if (!pauseImageShown || TutorialManager.Instance.HasTutorialThisLevel)
                    {
                        return;
                    }

                    UnityAction action = GetNextDirection();
                    if (action != null)
                    {
                        action();
                    }

                }
                else // 如果是其他页面
                {
                    UnityAction action = GetNextDirection();
                    if (action != null)
                    {
                        action();
                    }
                }
            }

        }

        // The C key goes through the same checks as Escape and pops the same stack. Pressing both
        // in one frame runs two callbacks.
        if ((Input.GetKeyDown(KeyCode.C)
            && Singleton<GameStateViewer>.Instance.gameState != GameState.Clearing))
        {

            if (level1Or0)
            {
                //关卡 && 第一界面
                if (gameObject.scene.name == "xh3_battleScene")
                {
                    UnityAction action = GetNextDirection();
                    if (action != null)
                    {
                        action();
                    }
                }
                else
                {
                    UnityAction action = GetNextDirection();
                    if (action != null)
                    {
                        action();
                    }
                }
            }
            else //不是第一界面
            {
                bool pauseImageShown = false;
                BattlePauseButton pauseButton = FindObjectOfType<BattlePauseButton>();
                if (pauseButton == null || pauseButton.ImageClear())
                {
                    pauseImageShown = false;
                }
                else if (pauseButton != null && !pauseButton.ImageClear())
                {
                    pauseImageShown = true;
                }

                // 如果是关卡内
                if (gameObject.scene.name == "xh3_battleScene")
                {
                    if (!pauseImageShown || TutorialManager.Instance.HasTutorialThisLevel)
                    {
                        return;
                    }

                    UnityAction action = GetNextDirection();
                    if (action != null)
                    {
                        action();
                    }
                }
                else
                {
                    UnityAction action = GetNextDirection();
                    if (action != null)
                    {
                        action();
                    }
                }
            }

        }
    }

    public void AddDirections(UnityAction action)
    {
        BackKeyDirections.Push(action);
    }

    /// <summary>
    /// Returns null on an empty stack, and callers then do nothing. Otherwise it logs every entry
    /// from top to bottom and pops the top. Example: if open-exit was pushed first and close-panel
    /// second, the first press runs close-panel and the second runs open-exit.
    /// </summary>
    private UnityAction GetNextDirection()
    {
        if (BackKeyDirections.Count > 0)
        {

            Debug.Log("<color=green>有指令</color>");
            foreach (var item in BackKeyDirections)
            {
                Debug.LogFormat("<color=green>指令{0}</color>", item);
            }

            return BackKeyDirections.Pop();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Drops the top callback without running it. On an empty stack it does nothing.
    /// </summary>
    public void PopOut()
    {
        if (BackKeyDirections.Count > 0)
        {
            BackKeyDirections.Pop();
        }
    }

    public void ClearAllDirections()
    {
        BackKeyDirections.Clear();
    }

    /// <summary>
    /// True when no callback is waiting, so a key press would do nothing.
    /// </summary>
    internal bool IsEmpty()
    {

        if (BackKeyDirections.Count > 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    internal int Back2MainPageHasInStack()
    {
        return Back2MainPageDirInStack;
    }
}
