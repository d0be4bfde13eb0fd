using UnityEngine;

/// <summary>
/// Android helper; Start writes a test line to logcat at error level.
/// </summary>
public class AndroidSDKCall : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        //安卓log的方式
        AndroidJavaClass log = new AndroidJavaClass("android.util.Log");
        // Log.e returns an int, which is why CallStatic is typed to int.
        log.CallStatic<int>("e", "UnityAndroidTest", "ErrorTest");
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void AndroidPrxy()
    {
    }

    private class DateCallBack : AndroidJavaProxy
    {
        public DateCallBack(string javaInterface) : base(javaInterface)
        {

        }
    }
}
