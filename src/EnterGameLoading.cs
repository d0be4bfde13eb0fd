/*
 * Shows a loading bar while scene 3 loads in the background with its activation held back. The bar
 * does not follow the real load progress. It advances by a random 1 or 2 percent each frame until
 * it reaches 0.9. It then waits 0.2 s, jumps to 100%, and 0.8 s later lets the scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class EnterGameLoading : MonoBehaviour {
    public Slider loadingProgress;
    public Text loadingProgressText;
    private float progress;

    private void Awake()
    {
        loadingProgress.value = 0.089f;
    }

    void Start()
    {
        StartCoroutine(LoadSceneAsync(3));
    }


    void Update()
    {

    }
    IEnumerator LoadSceneAsync(int index)
    {
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(index);
        asyncOperation.allowSceneActivation = false;

        while (progress < 0.9f)
        {
            yield return 0;
            progress += (UnityEngine.Random.Range(1, 3) * 0.01f);
            loadingProgress.value = progress;

            // Holds the bar at its 0.089 floor for the first frames, since progress starts at 0.
            if (loadingProgress.value <= 0.089f)
            {
                loadingProgress.value = 0.089f;
                loadingProgressText.text = "0%";
            }
            loadingProgressText.text = Mathf.RoundToInt(loadingProgress.value * 100).ToString() + "%";
        }

        yield return new WaitForSeconds(0.2f);
        loadingProgress.value = 1;
        loadingProgressText.text = Mathf.RoundToInt(loadingProgress.value * 100).ToString() + "%";
        yield return new WaitForSeconds(0.8f);
        asyncOperation.allowSceneActivation = true;

    }
}
