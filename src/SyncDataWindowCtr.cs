using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

public class SyncDataWindowCtr : DataProcessWindowCtr
{

    public override void ClickYes()
    {
        // The editor has no cloud backend, so a coroutine shows the success state after a delay
        // instead.
        if (Application.isEditor)
        {
            //=====一直loading只是个假象,loading一定时间后关掉
            setWindowDisplay(1);
            Debug.Log("<color=cyan>从云端同步游戏进度。。。</color>");
            StartCoroutine(ShowSynchronizeDataSuccess());
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Calls loadSnapshot on the current Android activity; the window stays in its
                // loading state until the result comes back.
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("loadSnapshot");

                setWindowDisplay(1);
            }
        }

    }

    public override void Close()
    {
        base.Close();
        // Closing this prompt quits the app; Cancel closes only the window.
        Application.Quit();
    }

    public void Cancel()
    {
        base.Close();
    }

    /// <summary>
    /// The activity's loadSnapshot answers here (UnitySendMessage) with the saved JSON; the local
    /// save is replaced, then the window shows finish. An empty snapshot changes nothing.
    /// </summary>
    public void OnSnapshotLoaded(string json)
    {
        CloudSaveData data = CloudSaveService.DeSerializeSaveData(json);
        if (data != null)
        {
            CloudSaveService.SyncGameDataToLocal(data);
        }
        setWindowDisplay(2);
    }
}
