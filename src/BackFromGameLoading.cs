/*
 * Loads scene 2 in the background while a simulated progress bar climbs to 90%. The bar then jumps
 * to 100%, and the scene activates after a short pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BackFromGameLoading : MonoBehaviour
{
    public Slider loadingProgress;

    public Text loadingProgressText;

    private float progress = 0.0f;

    // Use this for initialization
    void Awake()
    {
        // The bar starts from a floor of 0.089, which the loop below also enforces.
        loadingProgress.value = 0.089f;
    }

    void Start()
    {
        StartCoroutine(LoadSceneAsync(2));
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator LoadSceneAsync(int index)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(index);
        // Activation is held back so the scene switches only after the bar shows 100%.
        async.allowSceneActivation = false;

        while (progress < 0.9f)
        {
            yield return 0;
            // The integer Random.Range(1, 3) gives 1 or 2, so each frame adds 1–2%. Reaching 0.9
            // takes about 45–90 frames.
            progress += UnityEngine.Random.Range(1, 3) * 0.01f;
            loadingProgress.value = progress;
            if (loadingProgress.value <= 0.089f)
            {
                loadingProgress.value = 0.089f;
                loadingProgressText.text = "0" + "%";
            }
            loadingProgressText.text =
                Mathf.RoundToInt(loadingProgress.value * 100).ToString() + "%";

        }
        yield return new WaitForSeconds(0.2f);
        loadingProgress.value = 1;
        loadingProgressText.text =
            Mathf.RoundToInt(loadingProgress.value * 100).ToString() + "%";
        // The 0.8 seconds keep the full bar visible before the switch.
        yield return new WaitForSeconds(.8f);
        async.allowSceneActivation = true;
    }
}
