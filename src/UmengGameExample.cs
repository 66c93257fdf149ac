/*
 * Starts Umeng analytics with a fixed app key and channel at Start, and turns on SDK logging only
 * in debug builds.
 */
using UnityEngine;

public class UmengGameExample : MonoBehaviour
{

    void Start()
    {
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "umeng");
        Umeng.Analytics.SetLogEnabled(Debug.isDebugBuild);
    }


    void OnGUI()
    {
    }
}
