using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Notification parameters
    /// </summary>
    public class NotificationParams
    {
        /// <summary>
        /// Notification Id
        /// </summary>
        public int Id;

        /// <summary>
        /// Delay before firing notification
        /// </summary>
        public TimeSpan Delay;
        
        /// <summary>
        /// Title
        /// </summary>
        public string Title;

        /// <summary>
        /// Text
        /// </summary>
        public string Message;

        /// <summary>
        /// Ticker text
        /// </summary>
        public string Ticker;

        /// <summary>
        /// Icon to display in status bar.
        /// </summary>
        public NotificationIcon SmallIcon;

        /// <summary>
        /// Notification icon color accent.
        /// </summary>
        public Color SmallIconColor;

        /// <summary>
        /// Additional notification icon.
        /// </summary>
        public string LargeIcon;

        /// <summary>
        /// Play sound on notification.
        /// </summary>
        public bool Sound = true;

        /// <summary>
        /// Vibrate on notification.
        /// </summary>
        public bool Vibrate = true;

        /// <summary>
        /// Show notification light.
        /// </summary>
        public bool Light = true;
    }
}
