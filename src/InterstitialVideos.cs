using UnityEngine;

/// <summary>
/// Has no members; Core_Ads looks it up, so Interstitials stays null without one in the scene.
/// </summary>
public class InterstitialVideos : MonoBehaviour
{

}
