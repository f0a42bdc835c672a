// Stand-in for the VoxelBusters native plug-ins' local notifications: keeps the device's scheduled notifications in a list and prints what it schedules.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
	public class LocalNotification
	{
		public string Id;
		public string Action;
		public string Body;
		public DateTime FireDate;
	}

	public static class DeviceNotifications
	{
		// What is scheduled now, in the order it was scheduled (for tests).
		public static List<LocalNotification> Scheduled = new List<LocalNotification>();

		private static int nextId = 1;

		// Schedules one notification and returns its id, or null when its date has already passed.
		public static string Schedule(string action, string body, DateTime fireDate)
		{
			if(fireDate <= DateTime.Now) {
				UnityEngine.Debug.Log("Notifications: not scheduled, " + fireDate + " has passed: " + body);
				return null;
			}
			LocalNotification n = new LocalNotification();
			n.Id = "notification" + nextId++;
			n.Action = action;
			n.Body = body;
			n.FireDate = fireDate;
			Scheduled.Add(n);
			UnityEngine.Debug.Log("Notifications: scheduled " + n.Id + " at " + fireDate + ": " + body);
			return n.Id;
		}

		public static void CancelAll()
		{
			UnityEngine.Debug.Log("Notifications: cancelled " + Scheduled.Count);
			Scheduled.Clear();
		}
	}
}
