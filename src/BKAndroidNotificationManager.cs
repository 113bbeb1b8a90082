/*
 * Implements the notification interface by handing each schedule request to LocalNotification with
 * a fixed color and flags; init and destroy do nothing.
 */
using System;
using UnityEngine;

public class BKAndroidNotificationManager : BKNotificationInterface
{
    public void init()
    {
    }

    public void scheduleNotification(int id, String title, String text, int secondsToAppear)
    {
        LocalNotification.SendNotification(id, secondsToAppear, title, text, new Color32(0x45, 0x7b, 0x14, 255), true, false, true, string.Empty);
    }

    public void destroy()
    {

    }
}
