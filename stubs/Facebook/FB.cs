// Stand-in for the Facebook SDK (Facebook.Unity.FB): init, app activation and app events.
// Every call is written to the log; nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Unlike the SDK, which initializes in the background, this marks it initialized at once
        /// and calls onInit before returning.
        /// </summary>
        public static void Init(Action onInit)
        {
            IsInitialized = true;
            Debug.Log("Facebook: initialized");
            onInit?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log(IsInitialized ? "Facebook: app activated" : "Facebook: ActivateApp ignored, not initialized");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string value = valueToSum.HasValue ? " value " + valueToSum.Value.ToString("R", CultureInfo.InvariantCulture) : "";
            Debug.Log("Facebook: event " + logEvent + value + Describe(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("Facebook: purchase " + logPurchase.ToString("R", CultureInfo.InvariantCulture) + " " + currency + Describe(parameters));
        }

        private static string Describe(Dictionary<string, object> parameters)
        {
            if (parameters == null || parameters.Count == 0) return "";
            return " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}";
        }
    }
}
