/*
 * Schedules the daily-gift reminder as a local Android notification through
 * SimpleAndroidNotifications. ScheduleDailyGift first cancels everything pending, so repeated
 * calls leave only the newest reminder. It then builds the fixed text and icon settings and hands
 * them to ScheduleCustom, which packs them into NotificationParams for NotificationManager.
 */
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public class Notifications : MonoBehaviour
{
    public void ScheduleDailyGift()
    {
        // Without this cancel, each call would add another pending gift notification.
        CancelAll();

        System.TimeSpan timeFromNow;
        // The delay is 24 × 60 = 1440 minutes, which is one day. The test flag shortens it to one
        // minute.
        if (Core_Merge.GameConfig.TestNotifications) { timeFromNow = System.TimeSpan.FromMinutes(1); }
        else { timeFromNow = System.TimeSpan.FromMinutes(24 * 60); }

        string title = "Your Gift Is Ready!";
        string message = "Don't let it go to waste";
        string ticker = "Your Gift Is Ready!";
        bool sound = false;
        bool vibrate = true;
        bool light = true;
        Assets.SimpleAndroidNotifications.NotificationIcon icon = Assets.SimpleAndroidNotifications.NotificationIcon.BearCoins;
        Color iconColor = new Color(1, 1, 1);
        string largeIcon = "app_icon";

        ScheduleCustom(timeFromNow, title, message, ticker, sound, vibrate, light, icon, iconColor, largeIcon);
    }

    private void ScheduleCustom(System.TimeSpan timeFromNow, string title, string message, string ticker,
                                bool sound, bool vibrate, bool light,
                                NotificationIcon icon, Color iconColor, string largeIcon)
    {
        // Random.Range with int bounds excludes the upper bound, so the Id falls in 0 to
        // int.MaxValue − 1.
        var notificationParams = new NotificationParams
        {
            Id = UnityEngine.Random.Range(0, int.MaxValue),
            Delay = timeFromNow,
            Title = title,
            Message = message,
            Ticker = ticker,
            Sound = sound,
            Vibrate = vibrate,
            Light = light,
            SmallIcon = icon,
            SmallIconColor = iconColor,
            LargeIcon = largeIcon
        };

        NotificationManager.SendCustom(notificationParams);
    }


    public void CancelAll()
    {
        NotificationManager.CancelAll();
    }
}
