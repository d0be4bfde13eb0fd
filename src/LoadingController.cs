/*
 * Drives the loading screen: Start picks one of two coroutines from stored flags, and each
 * coroutine starts an asynchronous scene load with activation held back. Meanwhile it fills the
 * slider and its "n/100" label, then lets the scene activate. The first load of a session, or the
 * plot load, shows a timed bar of about five seconds. Later loads follow the real load progress
 * and hide the logo found through LogoCtr.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
    public Slider loadingProgress;
    public Text loadingProgressText;
    
    
    /// <summary>
    /// Timed fill value for the fake bar, growing from 0 toward 1; the real-progress path does not
    /// use it.
    /// </summary>
    private float progress;
   
    void Start()
    {
        
        loadingProgress.value = 0;
        loadingProgressText.text = "0/100";
        // A missing "WatchedPlot" key reads as 0, so a fresh install goes to the plot scene first.
        if (PlayerPrefs.GetInt("WatchedPlot") == 1)
        {
           
            StartCoroutine(LoadScene());
        }
        else
        {
                    StartCoroutine(LoadPlotScene());
        }
    }

    IEnumerator LoadPlotScene()
    {
        
        // Scene build index 6 is loaded here; it stays unactivated until the bar finishes.
        var loadScenePlot = SceneManager.LoadSceneAsync(6);
        
        loadScenePlot.allowSceneActivation = false;
        Back2Shop.gotoDiamondShop = false;
        Back2Shop.gotoCoinShop = false;
        GameContext.Instance.ApplyAllSpecialUpgrade();
        GameContext.Instance.UpdateStaminaRecover();

        // While activation is held back, Unity stops the load's progress at 0.9, so in practice
        // the timer ends this loop: at 60 fps each frame adds about 0.0033, reaching 1 after
        // roughly 300 frames, or 5 seconds.
        while (progress < 1 && loadScenePlot.progress < 1)
        {
            yield return null;
            if (LanguageIDRecord.LanguageID == 0)
            {
                progress += Time.deltaTime / 5;
            }
            else
            {
                progress += Time.deltaTime / 5;
            }
            
            loadingProgress.value = progress;
            // The label shows the slider value as a whole percent, e.g. 0.5 gives "50/100".
            loadingProgressText.text = ((int) (loadingProgress.value * 100)).ToString() + "/100";
            
        }
        
        // A short hold at the end before the bar snaps to 100 and the scene is allowed to switch.
        yield return new WaitForSeconds(0.8f);
        loadingProgress.value = 1;
        loadingProgressText.text = ((int) (loadingProgress.value * 100)).ToString() + "/100";
        loadScenePlot.allowSceneActivation = true;
    }
    void Update()
    {
    }

    IEnumerator LoadScene()
    {
        // GetInt returns 0 when "Tutorial1" was never saved, so a new player takes the tutorial
        // branch.
        bool isTutorial = PlayerPrefs.GetInt("Tutorial1") == 0;
        AsyncOperation loadSceneBattle_MainScene;

        if (isTutorial)
        {
            // Tutorial branch: build index 3, with the same game-context setup the plot path does
            // before loading.
            loadSceneBattle_MainScene = SceneManager.LoadSceneAsync(3);
            GameContext.enterGame = true;
            GameContext.gaming = true;
            Back2Shop.gotoDiamondShop = false;
            Back2Shop.gotoCoinShop = false;
            GameContext.Instance.ApplyAllSpecialUpgrade();
            GameContext.Instance.UpdateStaminaRecover();
        }
        else
        {
            // Non-tutorial branch loads build index 2 and skips the shop-flag and upgrade setup.
            loadSceneBattle_MainScene = SceneManager.LoadSceneAsync(2);
        }
        loadSceneBattle_MainScene.allowSceneActivation = false;
        // playerHasPlayedGame is static, so the slow timed bar appears only on the first load of a
        // session; it is set true once that load is released.
        if (!GameContext.playerHasPlayedGame)
        {
            while (progress < 1 && loadSceneBattle_MainScene.progress < 1)
            {
                yield return null;
                if (LanguageIDRecord.LanguageID == 0)
                {
                    progress += Time.deltaTime / 5;
                }
                else
                {
                    progress += Time.deltaTime / 5;
                }

                loadingProgress.value = progress;
                loadingProgressText.text = ((int) (loadingProgress.value * 100)).ToString() + "/100";
            }


            yield return new WaitForSeconds(0.8f);
            loadingProgress.value = 1;
            loadingProgressText.text = ((int) (loadingProgress.value * 100)).ToString() + "/100";
            loadSceneBattle_MainScene.allowSceneActivation = true;
            GameContext.playerHasPlayedGame = true;
        }
        else
        {
            FindObjectOfType<LogoCtr>().SetGameObjectFalse();
            // Later loads hide the logo and mirror the real progress, which stops at 0.9 while
            // activation is held, so the loop ends there.
            while (loadSceneBattle_MainScene.progress < 0.9f)
            {
                yield return null;

                loadingProgress.value = loadSceneBattle_MainScene.progress;
                loadingProgressText.text = ((int) (loadingProgress.value * 100)).ToString() + "/100";
            }
            
            // The 0.1 s pause gives the label a moment at 100 before activation.
            yield return new WaitForSeconds(0.1f);
            loadingProgress.value = 1;
            loadingProgressText.text = ((int) (loadingProgress.value * 100)).ToString() + "/100";
            loadSceneBattle_MainScene.allowSceneActivation = true;
        }
       
      
    }
}
