// Stand-in for the Simple Android Notifications asset: there is no phone here, so it prints the
// notification it was asked to schedule.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon
	{
		Message
	}

	public static class NotificationManager
	{
		public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
		{
			Console.WriteLine("Notification scheduled in " + delay.TotalHours + " hours: " + title + ": " + message);
		}
	}
}
