// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): the device keeps
// the scheduled notifications and logs each; CancelAll clears them. NotificationParams is the
// project's own (src/).
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { BearCoins }

    public static class NotificationManager
    {
        private static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

        /// <summary>The notifications scheduled and not cancelled, oldest first.</summary>
        public static IReadOnlyList<NotificationParams> Scheduled => scheduled;

        public static int SendCustom(NotificationParams notificationParams)
        {
            scheduled.Add(notificationParams);
            Debug.Log("Notifications: scheduled #" + notificationParams.Id + " '" + notificationParams.Title
                      + "' in " + notificationParams.Delay);
            return notificationParams.Id;
        }

        public static void CancelAll()
        {
            Debug.Log("Notifications: cancelled all (" + scheduled.Count + ")");
            scheduled.Clear();
        }
    }
}
