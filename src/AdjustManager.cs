using UnityEngine;
using com.adjust.sdk;

public class AdjustManager : MonoBehaviour
{
    [SerializeField]
    private Adjust adjust;

    [SerializeField]
    private string androidAppToken;

    [SerializeField]
    private string iOSAppToken;

    private const string errorMsgEditor = "Adjust: SDK can not be used in Editor.";
    private const string errorMsgStart = "Adjust: SDK not started. Start it manually using the 'start' method.";
    private const string errorMsgPlatform = "Adjust: SDK can only be used in Android, iOS, Windows Phone 8.1, Windows Store or Universal Windows apps.";

    private void Awake()
    {
#if UNITY_ANDROID
        Launch(androidAppToken);
#elif UNITY_IPHONE
        Launch(iOSAppToken);
#endif
    }

    private void Launch(string appToken)
    {
        if (IsEditor())
        {
            return;
        }

        DontDestroyOnLoad(transform.gameObject);

        var config = new AdjustConfig(
            appToken,
            adjust.environment,
            adjust.logLevel == AdjustLogLevel.Suppress);
        config.setLogLevel(adjust.logLevel);
        config.setSendInBackground(adjust.sendInBackground);
        config.setEventBufferingEnabled(adjust.eventBuffering);
        config.setLaunchDeferredDeeplink(adjust.launchDeferredDeeplink);

        Adjust.start(config);
    }

    public void LogVideoWatched()
    {
        var adjustEvent = new AdjustEvent("YOUR_VIDEO_WATCHED_EVENT_TOKEN");
        Adjust.trackEvent(adjustEvent);
    }

    public void LogGemsBought(double amount, string currency)
    {
        var adjustEvent = new AdjustEvent("YOUR_GEMS_BOUGHT_EVENT_TOKEN");
        adjustEvent.setRevenue(amount, currency);
        Adjust.trackEvent(adjustEvent);
    }

    public void LogSubscription()
    {
        var adjustEvent = new AdjustEvent("YOUR_SUBSCRIPTION_EVENT_TOKEN");
        Adjust.trackEvent(adjustEvent);
    }

    private static bool IsEditor()
    {
#if UNITY_EDITOR
        return true;
#else
        return false;
#endif
    }
}
