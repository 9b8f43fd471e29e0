// Stand-in for the VoxelBusters native plug-in (the device's local notifications, and the base
// types its demo scripts name): scheduled notifications are kept in the save folder, as a phone
// keeps them after the game quits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public enum eNotificationRepeatInterval { NONE }
	public enum eLeaderboardTimeScope { }
	public class Leaderboard { }
	public class AddressBookContact { }

	public class CrossPlatformNotification
	{
		public class iOSSpecificProperties { public bool HasAction; public string AlertAction; public int BadgeCount; }
		public class AndroidSpecificProperties { public string ContentTitle, TickerText, LargeIcon; public int BadgeCount; }

		public string AlertBody;
		public DateTime FireDate;
		public eNotificationRepeatInterval RepeatInterval;
		public string SoundName;
		public IDictionary UserInfo;
		public iOSSpecificProperties iOSProperties;
		public AndroidSpecificProperties AndroidProperties;
	}

	public class NotificationService
	{
		public delegate void NotificationEvent(CrossPlatformNotification notification);
		public static event NotificationEvent DidLaunchWithLocalNotificationEvent;
		public static event NotificationEvent DidReceiveLocalNotificationEvent;

		static string file { get { return Path.Combine(Application.persistentDataPath, "notifications"); } }

		public string ScheduleLocalNotification(CrossPlatformNotification n)
		{
			var id = Guid.NewGuid().ToString("N");
			var info = string.Join("&", n.UserInfo.Keys.Cast<object>().Select(k => k + "=" + n.UserInfo[k]));
			File.AppendAllText(file, string.Join("\t", id, n.FireDate.ToString("o"), n.AlertBody.Replace('\t', ' ').Replace('\n', ' '), info) + Environment.NewLine);
			Host.Say("[알림 예약] " + n.FireDate.ToString("yyyy-MM-dd HH:mm") + " " + n.AlertBody);
			return id;
		}

		public void CancelAllLocalNotification()
		{
			if (File.Exists(file)) File.Delete(file);
			Host.Say("[알림 모두 취소]");
		}

		/// <summary>The pending notifications, earliest first.</summary>
		public List<CrossPlatformNotification> Pending()
		{
			if (!File.Exists(file)) return new List<CrossPlatformNotification>();
			return File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 4).Select(p => new CrossPlatformNotification {
				FireDate = DateTime.Parse(p[1], null, System.Globalization.DateTimeStyles.RoundtripKind),
				AlertBody = p[2],
				UserInfo = p[3].Split('&').Select(kv => kv.Split('=')).ToDictionary(kv => kv[0], kv => kv[1]),
			}).OrderBy(n => n.FireDate).ToList();
		}

		/// <summary>The player's tap on a notification: the app is launched with it, and it is no longer pending.</summary>
		public void LaunchWith(CrossPlatformNotification n)
		{
			var rest = File.ReadAllLines(file).Where(l => !l.Contains("\t" + n.FireDate.ToString("o") + "\t")).ToArray();
			File.WriteAllLines(file, rest);
			if (DidLaunchWithLocalNotificationEvent != null) DidLaunchWithLocalNotificationEvent(n);
		}
	}

	public static class NPBinding
	{
		public static readonly NotificationService NotificationService = new NotificationService();
		public static readonly Sharing Sharing = new Sharing();
	}
}

namespace VoxelBusters.NativePlugins.Internal { public static class NPSettings { } }

namespace VoxelBusters.NativePlugins.Demo
{
	public class NPDisabledFeatureDemo : MonoBehaviour { }
	public class DemoUIButton { public enum eActionType { } }
}

namespace VoxelBusters.Utility { public class GUIScrollView { } }
