/*
 * Forwards game and monetisation events to Unity Analytics and to Da Vinci through
 * Singleton<Spitfire>.Instance.DavinciEvents. Purchase and video events also go to FacebookManager
 * and AdjustManager through Core_Analytics. Most event methods take no arguments and read the
 * current value from a static game manager when they are called, so each must run after that value
 * has changed. Unity Analytics receives raw values in a dictionary. Da Vinci receives mostly
 * strings, but prices go as numbers and generated_rev as a bool.
 */
using DavinciConnector;
using System.Collections.Generic;
using SpitfireApi;
using ZalviZo;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class AnalyticsManager : MonoBehaviour
{
    private void Start()
    {
        // Sends one AppStart event each time this component starts.
        Singleton<Spitfire>.Instance.DavinciEvents.LogEvent(DavinciEventType.AppStart, string.Empty, string.Empty, string.Empty);
    }

    #region Custom Events
    public void ReachLevel()
    {
        // For Unity Analytics
        Analytics.CustomEvent("reachedLevel", new Dictionary<string, object>
        {
            { "level", Core_Merge.XPManager.CurrentLevel }
        });

        // For Da Vinci tracking
        TrackVars trackingVar = TrackVars.Create();
        // Da Vinci gets the level as text, while the Unity event above gets the raw number.
        trackingVar.Add("level", Core_Merge.XPManager.CurrentLevel.ToString());
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("reachedLevel", trackingVar);
    }

    public void UnlockedRunner()
    {
        Analytics.CustomEvent("runnerUnlocked", new Dictionary<string, object>
        {
            { "level", Core_Merge.UnlockManager.HighestLevelCreated }
        });

        // For Da Vinci tracking
        TrackVars trackingVar = TrackVars.Create();
        // Reads HighestLevelCreated at call time, so the unlock must already be recorded.
        trackingVar.Add("level", Core_Merge.UnlockManager.HighestLevelCreated.ToString());
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("runnerUnlocked", trackingVar);
    }

    public void TutorialStageComplete()
    {
        Analytics.CustomEvent("tutorialStageFinished", new Dictionary<string, object>
        {
            { "stage", Core_Merge.TutorialManager.Stage }
        });

        // For Da Vinci tracking
        TrackVars trackingVar = TrackVars.Create();
        // Sends the stage value current at call time; calling this before the stage advances would
        // report the previous stage.
        trackingVar.Add("stage", Core_Merge.TutorialManager.Stage.ToString());
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("tutorialStageFinished", trackingVar);
    }

    public void TrackUpgrade()
    {
        Analytics.CustomEvent("boughtTrackUpgrade", new Dictionary<string, object>
        {
            { "upgrade", Core_Track.TrackUpgrades.UpgradeLevel }
        });

        // For Da Vinci tracking
        TrackVars trackingVar = TrackVars.Create();
        trackingVar.Add("upgrade", Core_Track.TrackUpgrades.UpgradeLevel.ToString());
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("boughtTrackUpgrade", trackingVar);
    }

    public void RaceFinish()
    {
        Analytics.CustomEvent("raceFinish", new Dictionary<string, object>
        {
            { "totalTrophies", Core_Race.TrophyManager.Trophies }
        });

        // For Da Vinci tracking
        TrackVars trackingVar = TrackVars.Create();
        trackingVar.Add("totalTrophies", Core_Race.TrophyManager.Trophies.ToString());
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("raceFinish", trackingVar);
    }

    /// <summary>
    /// The rank argument is sent under the key "fitness" in both systems.
    /// </summary>
    public void StartedTraining(int animal, int rank)
    {
        var dict = new Dictionary<string, object>();
        dict.Add("animal", animal);
        dict.Add("fitness", rank);
        Analytics.CustomEvent("startTraining", dict);

        // For da vinci
        TrackVars trackingVar = TrackVars.Create();
        trackingVar.Add("animal", animal.ToString());
        trackingVar.Add("fitness", rank.ToString());
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("startTraining", trackingVar);
    }

    /// <summary>
    /// Uses the same keys as StartedTraining, so start and stop events can be matched by animal and
    /// fitness.
    /// </summary>
    public void StopTraining(int animal, int rank)
    {
        var dict = new Dictionary<string, object>();
        dict.Add("animal", animal);
        dict.Add("fitness", rank);
        Analytics.CustomEvent("stopTraining", dict);

        // For da vinci
        TrackVars trackingVar = TrackVars.Create();
        trackingVar.Add("animal", animal.ToString());
        trackingVar.Add("fitness", rank.ToString());
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("stopTraining", trackingVar);
    }

    public void TappedGemPurchase(string id)
    {
        // For Unity Analytics
        Analytics.CustomEvent("tappedGemPurchase", new Dictionary<string, object>
        {
            { "pack", id }
        });

        // For Da Vinci tracking
        TrackVars trackingVar = TrackVars.Create();
        // The pack id is passed on unchanged as the Da Vinci value.
        trackingVar.Add("pack", id);
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("tappedGemPurchase", trackingVar);
    }

    public void TappedSubscriptionPurchase()
    {
        // For Unity Analytics
        Analytics.CustomEvent("tappedSubscriptionPurchase", new Dictionary<string, object>
        {
            { "playerLevel", Core_Merge.XPManager.CurrentLevel }
        });

        // For Da Vinci tracking
        TrackVars trackingVar = TrackVars.Create();
        trackingVar.Add("playerLevel", Core_Merge.XPManager.CurrentLevel.ToString());
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("tappedSubscriptionPurchase", trackingVar);
    }

    /// <summary>
    /// Unity receives the decimal price as it is, Da Vinci and Adjust receive a double, and
    /// Facebook receives a float. For example, 0.99m reaches Facebook as the nearest float to 0.99.
    /// </summary>
    public void PurchaseIAP(string id, decimal price, string currencyCode)
    {
        // For Unity Analytics
        Analytics.Transaction(id, price, currencyCode);

        // For Da Vinci tracking
        TrackVars trackingVar = TrackVars.Create();
        trackingVar.Add("productName", id);
        trackingVar.Add("price", (double)price);
        trackingVar.Add("currencyCode", currencyCode);
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("purchaseIAP", trackingVar);
        Core_Analytics.FacebookManager.LogPurchase((float)price, currencyCode, id);
        // Every IAP routed through here is reported to Adjust as a gems purchase with revenue,
        // whatever the product id.
        Core_Analytics.AdjustManager.LogGemsBought((double)price, currencyCode);
    }

    /// <summary>
    /// Matches PurchaseIAP, except that it also sends a Facebook "boughtSubscription" count of 1.
    /// Adjust receives its subscription event with no revenue attached.
    /// </summary>
    public void PurchaseSubscription(string id, decimal price, string currencyCode)
    {
        // For Unity Analytics
        Analytics.Transaction(id, price, currencyCode);

        // For Da Vinci tracking
        TrackVars trackingVar = TrackVars.Create();
        trackingVar.Add("productName", id);
        trackingVar.Add("price", (double)price);
        trackingVar.Add("currencyCode", currencyCode);
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("purchaseSubscription", trackingVar);
        Core_Analytics.FacebookManager.LogEvent("boughtSubscription", 1);
        Core_Analytics.FacebookManager.LogPurchase((float)price, currencyCode, id);
        Core_Analytics.AdjustManager.LogSubscription();
    }

    /// <summary>
    /// Price, currency and title come from the Unity IAP product metadata rather than from separate
    /// arguments; localizedPrice is a decimal and is narrowed to float.
    /// </summary>
    public void DaVinciPurchase(CommerceProduct purchasedProduct, Product p, string receipt)
    {
        string currencyCode = p.metadata.isoCurrencyCode;
        float amount = (float)p.metadata.localizedPrice;
        TrackVars trackingVar = TrackVars.Create();
        trackingVar.Add("productName", p.metadata.localizedTitle);
        trackingVar.Add("currencyCode", currencyCode);
        trackingVar.Add("price", amount);
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("PurchaseSuccess", trackingVar);
    }

    /// <summary>
    /// True is sent as "clicked" and false as "view"; generated_rev is sent as true in both cases.
    /// </summary>
    public void AdBanner(bool wasClicked)
    {
        string clickStatus = wasClicked ? "clicked" : "view";
        TrackVars trackingVar = TrackVars.Create();
        trackingVar.Add("ad_info", clickStatus);
        trackingVar.Add("ad_class", "banners");
        trackingVar.Add("generated_rev", true);
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("ShowAd", trackingVar);
    }

    public void AdInterstitial(bool wasClicked)
    {
        string clickStatus = wasClicked ? "clicked" : "view";
        TrackVars trackingVar = TrackVars.Create();
        trackingVar.Add("ad_info", clickStatus);
        trackingVar.Add("ad_class", "interstitials");
        trackingVar.Add("generated_rev", true);
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("ShowAd", trackingVar);
    }

    /// <summary>
    /// Sent from AdManager.RewardedVideoEndGood after a reward, and always tagged "clicked".
    /// </summary>
    public void AdRewardedVideo()
    {
        TrackVars trackingVar = TrackVars.Create();
        trackingVar.Add("ad_info", "clicked");
        trackingVar.Add("ad_class", "videos");
        trackingVar.Add("generated_rev", true);
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("ShowAd", trackingVar);
    }

    /// <summary>
    /// Only three reasons map to a label. MoreIncome, Gems and Unknown keep string.Empty, and all
    /// reasons share the event name "speedUsed".
    /// </summary>
    public void WatchedVideo(VideoWatchedReason videoWatchedReason)
    {
        string reason = string.Empty;
        switch (videoWatchedReason)
        {
            case VideoWatchedReason.DoubleSpeed:
                reason = "speed";
                break;
            case VideoWatchedReason.FreeRunner:
                reason = "freeRunner";
                break;
            case VideoWatchedReason.OfflineEarnings:
                reason = "offlineEarnings";
                break;
        }

        // Unity Analytics
        Analytics.CustomEvent("speedUsed", new Dictionary<string, object>() { { "reason", reason } });

        // Da vinci
        TrackVars trackingVar = TrackVars.Create();
        trackingVar.Add("reason", reason);
        Singleton<Spitfire>.Instance.DavinciEvents.LogCustomEvent("speedUsed", trackingVar);
        // Each watched video also adds a Facebook count of 1 and an Adjust video event.
        Core_Analytics.FacebookManager.LogEvent("watchedVideo", 1);
        Core_Analytics.AdjustManager.LogVideoWatched();
    }
    #endregion
}
