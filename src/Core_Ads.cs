/*
 * Finds one active scene instance of each ad component in Awake and exposes it as a static field.
 * A field stays null when no such object is found, so other scripts should use these fields only
 * after this Awake has run.
 */
using UnityEngine;

public class Core_Ads : MonoBehaviour{

    public static AdManager AdManager;
    public static AdManager_IronSource AdManager_IronSource;
    public static AdPopup AdPopup;
    public static InterstitialVideos Interstitials;

	private void Awake()
	{
		AdManager = (AdManager)FindObjectOfType(typeof(AdManager));
        AdManager_IronSource = (AdManager_IronSource)FindObjectOfType(typeof(AdManager_IronSource));
        AdPopup = (AdPopup)FindObjectOfType(typeof(AdPopup));
        Interstitials = (InterstitialVideos)FindObjectOfType(typeof(InterstitialVideos));
    }
}
