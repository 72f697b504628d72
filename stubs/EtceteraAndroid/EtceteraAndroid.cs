// Stands in for the Etcetera Android plug-in's local notifications (EtceteraAndroid).
// A plain stand-in written from the game's calls: notifications are logged and listed, never shown.
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	/// <summary>PlayerPrefs key holding the next id, so ids stay new across restarts.</summary>
	public const string NextIdKey = "EtceteraAndroid.nextNotificationId";

	static readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		int id = PlayerPrefs.GetInt(NextIdKey, 1);
		PlayerPrefs.SetInt(NextIdKey, id + 1);
		scheduled[id] = subtitle;
		Debug.Log("EtceteraAndroid: notification " + id + " in " + secondsFromNow + "s: " + title + " - " + subtitle);
		return id;
	}

	public static void cancelNotification(int id)
	{
		bool known = scheduled.Remove(id);
		Debug.Log("EtceteraAndroid: cancelled notification " + id + (known ? "" : " (not scheduled in this run)"));
	}
}
