using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The plot scene: once the story has played, marks it watched and returns to the loading scene,
/// whose routing then goes on.
/// </summary>
public class PlotCtr : MonoBehaviour
{
    public float plotLength = 3f;

    void Start()
    {
        Invoke("EndPlot", plotLength);
    }

    public void EndPlot()
    {
        PlayerPrefs.SetInt("WatchedPlot", 1);
        PlayerPrefs.Save();
        SceneManager.LoadScene(1);
    }
}
