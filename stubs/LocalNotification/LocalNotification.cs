// Stand-in for the Android local-notification plug-in (class LocalNotification, global namespace): nothing is shown
// on a device; each notification scheduled or cancelled is recorded here and written to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
    /// <summary>A scheduled notification.</summary>
    public class Scheduled
    {
        public int Id;
        public DateTime FireTime;
        public string Title;
        public string Message;
    }

    static readonly List<Scheduled> pending = new List<Scheduled>();
    static int lastId;

    /// <summary>Notifications scheduled and not cancelled, in the order they were scheduled.</summary>
    public static IReadOnlyList<Scheduled> Pending { get { return pending; } }

    /// <summary>Schedules a notification after delay and returns its id.</summary>
    public static int SendNotification(TimeSpan delay, string title, string message, Color bgColor, bool sound = true,
        bool vibrate = true, bool lights = true, string bigIcon = "", string smallIcon = "notify_icon_small", string channel = "default")
    {
        Scheduled n = new Scheduled();
        n.Id = ++lastId;
        n.FireTime = DateTime.Now + delay;
        n.Title = title;
        n.Message = message;
        pending.Add(n);
        Debug.Log("[LocalNotification] scheduled #" + n.Id + " in " + (int)delay.TotalSeconds + " s: " + title + " / " + message);
        return n.Id;
    }

    public static void CancelNotification(int id)
    {
        pending.RemoveAll(n => n.Id == id);
        Debug.Log("[LocalNotification] cancelled #" + id);
    }
}
