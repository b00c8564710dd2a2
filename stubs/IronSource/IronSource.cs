// Stand-in for the IronSource ads SDK: one agent with init, banner load/display/hide, interstitial
// load and rewarded video. A rewarded video is available once init named REWARDED_VIDEO; showing
// it plays it through at once: opened, rewarded, closed. Every call writes a line to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize SMART = new IronSourceBannerSize("SMART");
    private readonly string description;
    private IronSourceBannerSize(string description) { this.description = description; }
    public override string ToString() => description;
}

public enum IronSourceBannerPosition { TOP, BOTTOM }

public class IronSourcePlacement
{
    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        PlacementName = placementName;
        RewardName = rewardName;
        RewardAmount = rewardAmount;
    }
    public string PlacementName { get; }
    public string RewardName { get; }
    public int RewardAmount { get; }
    public override string ToString() => PlacementName + " (" + RewardAmount + " " + RewardName + ")";
}

public class IronSourceError
{
    public IronSourceError(int code, string description) { Code = code; Description = description; }
    public int Code { get; }
    public string Description { get; }
    public override string ToString() => Code + ": " + Description;
}

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    private readonly HashSet<string> adUnits = new HashSet<string>();
    private bool bannerLoaded;

    private IronSource() { }

    /// <summary>True while a loaded banner is displayed.</summary>
    public bool IsBannerShown { get; private set; }

    /// <summary>
    /// The SDK initializes in the background and reports video availability once an ad loads; here
    /// availability is raised before init returns, the first time REWARDED_VIDEO is named.
    /// </summary>
    public void init(string appKey, string[] adUnits)
    {
        Debug.Log("IronSource: init " + appKey + " [" + string.Join(", ", adUnits) + "]");
        bool hadVideo = isRewardedVideoAvailable();
        foreach (var unit in adUnits) this.adUnits.Add(unit);
        if (!hadVideo && isRewardedVideoAvailable())
            IronSourceEvents.RaiseRewardedVideoAvailabilityChanged(true);
    }

    /// <summary>
    /// Raises the loaded event before returning, where the SDK loads the banner over the network
    /// and raises it later.
    /// </summary>
    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        Debug.Log("IronSource: banner loaded (" + size + ", " + position + ")");
        bannerLoaded = true;
        IronSourceEvents.RaiseBannerAdLoaded();
    }

    public void displayBanner()
    {
        if (!bannerLoaded)
        {
            Debug.Log("IronSource: displayBanner, no banner loaded");
            return;
        }
        IsBannerShown = true;
        Debug.Log("IronSource: banner shown");
    }

    public void hideBanner()
    {
        IsBannerShown = false;
        Debug.Log("IronSource: banner hidden");
    }

    /// <summary>
    /// Loads nothing and raises no event; the SDK loads an ad and reports readiness through
    /// interstitial events.
    /// </summary>
    public void loadInterstitial()
    {
        Debug.Log("IronSource: interstitial loaded");
    }

    public bool isRewardedVideoAvailable() => adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO);

    /// <summary>
    /// A video stays available after it is shown, where the SDK loses availability until the next
    /// ad loads.
    /// </summary>
    public void showRewardedVideo()
    {
        if (!isRewardedVideoAvailable())
        {
            var error = new IronSourceError(509, "No rewarded video available");
            Debug.Log("IronSource: rewarded video failed to show: " + error);
            IronSourceEvents.RaiseRewardedVideoAdShowFailed(error);
            return;
        }
        Debug.Log("IronSource: rewarded video opened");
        IronSourceEvents.RaiseRewardedVideoAdOpened();
        var placement = new IronSourcePlacement("DefaultRewardedVideo", "Reward", 1);
        Debug.Log("IronSource: rewarded video rewarded " + placement);
        IronSourceEvents.RaiseRewardedVideoAdRewarded(placement);
        Debug.Log("IronSource: rewarded video closed");
        IronSourceEvents.RaiseRewardedVideoAdClosed();
    }

    public void onApplicationPause(bool pause)
    {
        Debug.Log("IronSource: application " + (pause ? "paused" : "resumed"));
    }
}

// Banner failures, clicks and screens, and video started/ended, never happen in this stand-in:
// those events are there for the game to subscribe, and are never raised.
#pragma warning disable CS0067
public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
#pragma warning restore CS0067

    internal static void RaiseBannerAdLoaded() => onBannerAdLoadedEvent?.Invoke();
    internal static void RaiseRewardedVideoAvailabilityChanged(bool available) => onRewardedVideoAvailabilityChangedEvent?.Invoke(available);
    internal static void RaiseRewardedVideoAdOpened() => onRewardedVideoAdOpenedEvent?.Invoke();
    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement) => onRewardedVideoAdRewardedEvent?.Invoke(placement);
    internal static void RaiseRewardedVideoAdClosed() => onRewardedVideoAdClosedEvent?.Invoke();
    internal static void RaiseRewardedVideoAdShowFailed(IronSourceError error) => onRewardedVideoAdShowFailedEvent?.Invoke(error);
}
