/*
 * Saves progress to the cloud when the player confirms. In the editor it only shows window state 1
 * and runs the success coroutine. On Android it serializes the current game data, passes the JSON
 * to the activity's saveSnapshot, shows state 1, and waits for OnSnapshotSaved to switch to state
 * 2. Other platforms do nothing.
 */
using UnityEngine;
using Newtonsoft.Json;
public class SaveDataWindowCtr : DataProcessWindowCtr
{

    public override void ClickYes()
    {
        if (Application.isEditor)
        {

            setWindowDisplay(1);
            Debug.Log("<color=cyan>保存游戏进度。。。</color>");

            StartCoroutine(ShowSynchronizeDataSuccess());
        }

        else if (Application.platform == RuntimePlatform.Android)
        {
            // The running activity is reached through UnityPlayer.currentActivity, and it must
            // define a saveSnapshot method taking a string.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

      
            var data =CloudSaveService.GetCurrentGameData();
                var serializedData= CloudSaveService.SerializeSaveData(data);

        jo.Call("saveSnapshot",serializedData);

        setWindowDisplay(1);


        }

    }

    /// <summary>
    /// The activity answers here (UnitySendMessage) once saveSnapshot has kept the data.
    /// </summary>
    public void OnSnapshotSaved(string result)
    {
        setWindowDisplay(2);
    }
}
