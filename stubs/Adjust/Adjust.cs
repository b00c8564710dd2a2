// Stand-in for the Adjust attribution SDK (com.adjust.sdk): the scene component with its settings,
// start, and event tracking. Start and each tracked event (token, revenue) are written to the log.
using System.Globalization;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment { Sandbox, Production }

    public enum AdjustLogLevel { Verbose, Debug, Info, Warn, Error, Assert, Suppress }

    public class Adjust : MonoBehaviour
    {
        public AdjustEnvironment environment = AdjustEnvironment.Sandbox;
        public AdjustLogLevel logLevel = AdjustLogLevel.Info;
        public bool sendInBackground;
        public bool eventBuffering;
        public bool launchDeferredDeeplink = true;

        private static AdjustConfig startedConfig;

        /// <summary>
        /// This stub only stores the config and logs its settings, unlike the real Adjust SDK,
        /// whose start begins session tracking and sends data to Adjust's servers.
        /// </summary>
        public static void start(AdjustConfig config)
        {
            startedConfig = config;
            Debug.Log("Adjust: started, app token '" + config.AppToken + "', " + config.Environment
                      + ", log level " + config.LogLevel + ", send in background " + config.SendInBackground
                      + ", event buffering " + config.EventBuffering + ", deferred deeplink " + config.LaunchDeferredDeeplink);
        }

        /// <summary>
        /// Nothing leaves the device here, unlike the real SDK, which packages each tracked event
        /// and sends it to Adjust's servers.
        /// </summary>
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            if (startedConfig == null)
            {
                Debug.Log("Adjust: not started, event " + adjustEvent.Token + " not sent");
                return;
            }
            string revenue = adjustEvent.Revenue.HasValue
                ? ", revenue " + adjustEvent.Revenue.Value.ToString(CultureInfo.InvariantCulture) + " " + adjustEvent.Currency
                : "";
            Debug.Log("Adjust: event " + adjustEvent.Token + revenue);
        }
    }

    public class AdjustConfig
    {
        public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel)
        {
            AppToken = appToken;
            Environment = environment;
            AllowSuppressLogLevel = allowSuppressLogLevel;
        }

        public string AppToken { get; }
        public AdjustEnvironment Environment { get; }
        public bool AllowSuppressLogLevel { get; }
        public AdjustLogLevel LogLevel { get; private set; } = AdjustLogLevel.Info;
        public bool SendInBackground { get; private set; }
        public bool EventBuffering { get; private set; }
        public bool LaunchDeferredDeeplink { get; private set; }

        public void setLogLevel(AdjustLogLevel logLevel)
        {
            // Suppress is only honoured when the config was made to allow it; else it means Assert.
            LogLevel = logLevel == AdjustLogLevel.Suppress && !AllowSuppressLogLevel ? AdjustLogLevel.Assert : logLevel;
        }

        public void setSendInBackground(bool value) => SendInBackground = value;
        public void setEventBufferingEnabled(bool value) => EventBuffering = value;
        public void setLaunchDeferredDeeplink(bool value) => LaunchDeferredDeeplink = value;
    }

    public class AdjustEvent
    {
        public AdjustEvent(string eventToken) { Token = eventToken; }

        public string Token { get; }
        public double? Revenue { get; private set; }
        public string Currency { get; private set; }

        public void setRevenue(double amount, string currency)
        {
            Revenue = amount;
            Currency = currency;
        }
    }
}
