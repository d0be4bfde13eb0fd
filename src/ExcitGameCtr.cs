/*
 * Runs the confirm-exit window and keeps it toggled by the back key through EscapeKeyCtr. PopOut
 * shows the window and pushes a callback that closes it. Closing, whether by that callback or by
 * the No button, clears the whole stack and pushes one callback that makes a fresh window. Trace:
 * with the stack holding [open], a press opens the window and leaves [close], and the next press
 * destroys it and leaves [open] again. Yes quits the application.
 */
using DG.Tweening;
using SolbeLor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ExcitGameCtr : MonoBehaviour
{
    [SerializeField]
    private GameObject uiObjs;
    [SerializeField]
    private Button excitYes;
    [SerializeField]
    private Button excitNo;

    void Start()
    {

        excitYes.onClick.AddListener(delegate{
            Application.Quit();
        });
        excitNo.onClick.AddListener(delegate
        {
            Destroy(gameObject);
            EscapeKeyCtr.Instance.PopOut();
            EscapeKeyCtr.Instance.ClearAllDirections();
            // This leaves exactly one entry. Callbacks from other screens are dropped, and the
            // next back press reopens this window.
            EscapeKeyCtr.Instance.AddDirections(delegate
            {
                // The parent canvas depends on whether the level has a tutorial, and the object
                // with that name must exist in the scene.
                if (TutorialManager.Instance.HasTutorialThisLevel) {
                    GameObject exitObj = Instantiate(Resources.Load("Prefabs/ConfirmExitWindow"), GameObject.Find("CanvasTutorial").transform) as GameObject;
                    exitObj.transform.SetAsLastSibling();
                    exitObj.GetComponent<ExcitGameCtr>().PopOut();
                }
                else
                {
                    GameObject exitObj = Instantiate(Resources.Load("Prefabs/ConfirmExitWindow"), GameObject.Find("Canvas").transform) as GameObject;
                    exitObj.transform.SetAsLastSibling();
                    exitObj.GetComponent<ExcitGameCtr>().PopOut();
                }
            });
        });
    }

    /// <summary>
    /// Call this after creating the window so that it both shows and can be closed with the back
    /// key.
    /// </summary>
    public void PopOut(UnityAction unityAction = null)
    {
        uiObjs.SetActive(true);
        EscapeKeyCtr.Instance.AddDirections(delegate
        {
            Destroy(gameObject);
            EscapeKeyCtr.Instance.ClearAllDirections();
            EscapeKeyCtr.Instance.AddDirections(delegate
            {
                if (TutorialManager.Instance.HasTutorialThisLevel) {
                    GameObject exitObj = Instantiate(Resources.Load("Prefabs/ConfirmExitWindow"), GameObject.Find("CanvasTutorial").transform) as GameObject;
                    exitObj.transform.SetAsLastSibling();
                    exitObj.GetComponent<ExcitGameCtr>().PopOut();
                }
                else
                {
                    GameObject exitObj = Instantiate(Resources.Load("Prefabs/ConfirmExitWindow"), GameObject.Find("Canvas").transform) as GameObject;
                    exitObj.transform.SetAsLastSibling();
                    exitObj.GetComponent<ExcitGameCtr>().PopOut();
                }
            });

        });

    }

}
