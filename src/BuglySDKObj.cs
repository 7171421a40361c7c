using UnityEngine;

public class BuglySDKObj : MonoBehaviour
{
    private const string BuglyAppIDForiOS = "YOUR_BUGLY_APP_ID";
    private const string BuglyAppIDForAndroid = "YOUR_BUGLY_APP_ID";

    // Use this for initialization
    void Awake()
    {
        // 调试模式，设置为DEBUG模式打包出的app，默认未开启
        BuglyAgent.ConfigDebugMode(false);
        BuglyAgent.InitWithAppId(BuglyAppIDForAndroid);
        // Exception capture is switched on only after the SDK is initialised with an app ID.
        BuglyAgent.EnableExceptionHandler();

        // 示例：打印Bugly log
        BuglyAgent.PrintLog(LogSeverity.LogInfo, "Init the bugly sdk");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
