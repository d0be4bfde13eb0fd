/*
 * Drives a data window with three states: a question with yes and no, a processing message with
 * cancel, and a finish message with ok. setWindowDisplay shows the group whose id equals the
 * state. ClickYes moves to state 1, and in the editor a coroutine moves on to state 2 after three
 * seconds. Close pops the escape-key stack and hides the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DataProcessWindowCtr : MonoBehaviour
{
    [SerializeField]
    private Quest mquest;
    [SerializeField]
    private Processing mProcessing;
    [SerializeField]
    private Finish mfinish;

    [System.Serializable]
    public struct Quest
    {
        public Text quest;
        public Button yes;
        public Button no;
        public int id;
    }

    [System.Serializable]
    public struct Processing
    {
        public Button cancel;
        public Text processing;
        public int id;
    }

    [System.Serializable]
    public struct Finish
    {
        public Text finish;
        public Button ok;
        public int id;
    }

    /// <summary>
    /// Shows only the window elements whose id matches the given state.
    /// </summary>
    public void setWindowDisplay(int state)
    {
        // Groups that share one id show together; a state that matches no id hides them all.
        mquest.no.gameObject.SetActive(state == mquest.id);
        mquest.yes.gameObject.SetActive(state == mquest.id);
        mquest.quest.gameObject.SetActive(state == mquest.id);

        mProcessing.cancel.gameObject.SetActive(state == mProcessing.id);
        mProcessing.processing.gameObject.SetActive(state == mProcessing.id);

        mfinish.ok.gameObject.SetActive(state == mfinish.id);
        mfinish.finish.gameObject.SetActive(state == mfinish.id);

    }

    public virtual void ClickYes()
    {
        // On Android only the processing state is shown here; on other non-editor platforms
        // nothing changes.
        if (Application.isEditor == true)
        {
            setWindowDisplay(1);
            StartCoroutine(ShowSynchronizeDataSuccess());
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            setWindowDisplay(1);
        }

    }

    public virtual void Close()
    {
        // The escape-key entry is popped before the window is hidden.
        EscapeKeyCtr.Instance.PopOut();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waiting on finished after 3 seconds
    /// </summary>
    protected IEnumerator ShowSynchronizeDataSuccess()
    {
        yield return new WaitForSeconds(3f);
        setWindowDisplay(2);
    }



}
