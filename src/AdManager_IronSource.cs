using UnityEngine;

public class AdManager_IronSource : MonoBehaviour
{
	private string appKey;

	[SerializeField]
	private string androidAppKey = "YOUR_ANDROID_APP_KEY";

	[SerializeField]
	private string iosAppKey = "YOUR_IOS_APP_KEY";

	private void Awake()
	{
		Application.runInBackground = false;
#if UNITY_ANDROID
		appKey = androidAppKey;
#elif UNITY_IPHONE
        appKey = iosAppKey;
#endif
		IronSource.Agent.init(appKey, new string[1] { IronSourceAdUnits.REWARDED_VIDEO });
		IronSource.Agent.init(appKey, new string[1] { IronSourceAdUnits.BANNER });
	}

	private void Start()
	{
		IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
		IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
		IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
		IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
		IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
		IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
		IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
	}

	private void RewardedVideoAdOpenedEvent()
	{
		Core_Ads.AdPopup.AdLoaded();
		Debug.Log("Rewarded Video Opened");
	}

	private void RewardedVideoAdClosedEvent()
	{
        Core_Ads.AdManager.RewardedVideoEndBad();
		Debug.Log("Rewarded Video Closed");
	}

	private void RewardedVideoAvailabilityChangedEvent(bool available)
	{
		Debug.Log("Rewarded Video Availability Changed");
	}

	private void RewardedVideoAdStartedEvent()
	{
		Debug.Log("Rewarded Video Started");
	}

	private void RewardedVideoAdEndedEvent()
	{
        Core_Ads.AdManager.RewardedVideoEndBad();
		Debug.Log("Rewarded Video Ended");
	}

	private void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
	{
        Core_Ads.AdManager.RewardedVideoEndGood();
		Debug.Log("Rewarded Video Completed");
	}

	private void RewardedVideoAdShowFailedEvent(IronSourceError error)
	{
		Debug.Log("Rewarded Video Failed To Show");
        Core_Ads.AdManager.RewardedVideoEndBad();
	}

	private void OnApplicationPause(bool pause)
	{
		IronSource.Agent.onApplicationPause(pause);
	}

	private void BannerAdLoadedEvent()
	{
		Debug.Log("Banner Loaded");
	}

	private void BannerAdLoadFailedEvent(IronSourceError error)
	{
		Debug.Log("Banner Failed to load");
	}

	private void BannerAdClickedEvent()
	{
		Debug.Log("Banner clicked");
	}

	private void BannerAdScreenPresentedEvent()
	{
		Debug.Log("Banner presented");
	}

	private void BannerAdScreenDismissedEvent()
	{
		Debug.Log("Banner dismissed");
	}

	private void BannerAdLeftApplicationEvent()
	{
		Debug.Log("Banner left application");
	}
}
