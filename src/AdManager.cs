/*
 * Wraps the IronSource agent for banners, interstitial loading and rewarded videos.
 * ShowRewardedVideo stores the reason for the video before playing it. Once the video ends,
 * RewardedVideoEndGood or RewardedVideoEndBad reads that stored reason; AdManager_IronSource calls
 * these from its callbacks. Music is muted while a video plays, and both end methods unmute it.
 * Only the good path logs analytics, dismisses the popup and grants the reward that matches the
 * reason.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{ 
    private bool noAds;

    private VideoWatchedReason videoWatchedReason;

    private void Start()
    {
        // Starts as Unknown, so an end callback that arrives before any video was shown matches no
        // switch case and grants nothing.
        videoWatchedReason = VideoWatchedReason.Unknown;

        NewBanner();
    }

    private void NewBanner()
    {
        if (!noAds)
        {
            // The banner is loaded bottom-aligned and hidden at once, so it appears only when
            // ShowBanner is called; AdPopup does this while its popup is open.
            IronSource.Agent.loadBanner(IronSourceBannerSize.SMART, IronSourceBannerPosition.BOTTOM);
            HideBanner();
        }
    }

    public void ShowBanner()
    {
        IronSource.Agent.displayBanner();
    }

    public void HideBanner()
    {
        IronSource.Agent.hideBanner();
    }

    public void NewInterstitial()
    {
        if (!noAds)
        {
            IronSource.Agent.loadInterstitial();
        }
    }

    public bool IsRewardedVideoLoaded()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    /// <summary>
    /// Checks availability again here, even though callers may have checked already, so a video
    /// that has since become unavailable falls to the info-bar message.
    /// </summary>
    public void ShowRewardedVideo(VideoWatchedReason reason)
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            Debug.Log("Showing Video: " + reason);
            // Stored before the show call, because the end callbacks can fire only after the video
            // opens, and they read this field to pick the reward.
            videoWatchedReason = reason;
            // The true argument mutes the music, and both end methods restore it with false.
            Core_Audio.Music.PauseMusic(true);
            IronSource.Agent.showRewardedVideo();
        }
        else
        {
            // When no video is available, the stored reason and the music are left unchanged.
            Core_Merge.InfoBarManager.ShowText("REWARDED VIDEO UNAVAILABLE");
        }
    }

    public void RewardedVideoEndBad()
    {
        // A closed, ended or failed video lands here: music comes back but no reward or analytics
        // is sent.
        Core_Audio.Music.PauseMusic(false);
        switch (videoWatchedReason)
        {
            case VideoWatchedReason.DoubleSpeed:
                break;
            case VideoWatchedReason.OfflineEarnings:
                break;
            case VideoWatchedReason.FreeRunner:
                break;
            case VideoWatchedReason.MoreIncome:
                break;
            case VideoWatchedReason.Gems:
                break;
        }
    }

    public void RewardedVideoEndGood()
    {
        // This path runs when the SDK reports a reward; the previously stored reason decides what
        // is granted.
        Core_Audio.Music.PauseMusic(false);
        Debug.Log("Reward Finished. Video Watched Reason: " + videoWatchedReason);
        Core_Analytics.AnalyticsManager.WatchedVideo(videoWatchedReason);
        Core_Analytics.AnalyticsManager.AdRewardedVideo();
        // Dismiss closes the popup and hides the banner that ShowPopup displayed.
        Core_Ads.AdPopup.Dismiss();

        switch (videoWatchedReason)
        {
            case VideoWatchedReason.DoubleSpeed:
                Core_Merge.PowerUps.ActivateDoubleSpeed();
                break;

            case VideoWatchedReason.OfflineEarnings:
                Core_Merge.OfflineEarningsManager.CloseWithDouble();
                break;

            case VideoWatchedReason.FreeRunner:
                Core_Merge.ShopVideos.WatchedFreeRunnerVideo();
                break;

            case VideoWatchedReason.MoreIncome:
                Core_Merge.PowerUps.ActivateMoreIncome();
                break;

            case VideoWatchedReason.Gems:
                // A Gems video adds a flat 25 gems; an Unknown reason matches no case, so nothing
                // is granted.
                Core_Merge.PlayerCurrency.AddGems(25);
                break;
        }
    }
}
