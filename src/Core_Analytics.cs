/*
 * Looks up the analytics components once in Awake and stores them in static fields. The other
 * managers call them through these fields, which are null if no matching component is found.
 */
using UnityEngine;

public class Core_Analytics : MonoBehaviour
{
    public static AdjustManager AdjustManager;
    public static AnalyticsManager AnalyticsManager;
    public static FacebookManager FacebookManager;

    private void Awake()
    {
        AdjustManager = (AdjustManager)FindObjectOfType(typeof(AdjustManager));
        AnalyticsManager = (AnalyticsManager)FindObjectOfType(typeof(AnalyticsManager));
        FacebookManager = (FacebookManager)FindObjectOfType(typeof(FacebookManager));
    }
}
