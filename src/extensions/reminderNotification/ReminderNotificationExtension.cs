/*
 * Schedules Android local notifications when the context is extended, first cancelling the ones a
 * previous run left behind. Each ReminderMessage pairs a text with a delay in seconds. The native
 * plugin returns an id for each notification. These ids are kept as a comma-separated string in
 * PlayerPrefs. On the next start ClearNotifications cancels them and empties the list before
 * Schedule appends the new ids.
 */
using System;
using robotlegs.bender.framework.api;

using UnityEngine;


namespace fenlaro.extensions.reminderNotification
{
		/// <summary>
		/// Text shown in the notification and its delay in seconds from the moment it is scheduled.
		/// </summary>
		public struct ReminderMessage{
			public string message;
			public long secondsFromNow;

			public ReminderMessage(string message, long secondsFromNow){
				this.message = message;
				this.secondsFromNow = secondsFromNow;
			}
		}

    public class ReminderNotificationExtension : IExtension
    {
        private const string LOCAL_NOTIFICATION_EXTENSION_ID = "LocalNotificationExtension";

		private const string APP_TITLE = "Fight The Virus";

        ReminderMessage[] _messages;

		/// <summary>
		/// Passing no messages still clears earlier notifications, since Extend always runs
		/// ClearNotifications.
		/// </summary>
		public ReminderNotificationExtension(params ReminderMessage[] messages){
            _messages = messages;
		}

        public void Extend(IContext context)
        {
            if(_messages.Length > 0)
            {
                EnableNotifications();
            }
            
            // Clearing comes before scheduling, so the stored list is emptied first and afterwards
            // holds only this run's ids.
            ClearNotifications();

			foreach(ReminderMessage r in _messages){
				Schedule(r.message, r.secondsFromNow);
			}
			
        }

        private void EnableNotifications()
        {
        }

		private void Schedule(string message, long secondsFromNow)
        {
			Debug.Log("Scheduling notification: " + message + " in " + new TimeSpan(0,0,(int)secondsFromNow));
           
			var id = EtceteraAndroid.scheduleNotification (secondsFromNow, APP_TITLE, message, message, string.Empty, -1);
			Debug.Log("Current notification id: " + id);
		
			Debug.Log("Set notification: " + message + " in " + secondsFromNow);
			
			var notifications = PlayerPrefs.GetString(LOCAL_NOTIFICATION_EXTENSION_ID, string.Empty);
			// Builds the id list: with ids 7 then 12, the stored string goes from empty to "7" to
			// "7,12".
			if(notifications == string.Empty) notifications = id.ToString();
			else notifications += "," + id;
			
			Debug.Log("Current notifications: " + notifications);
			
			PlayerPrefs.SetString(LOCAL_NOTIFICATION_EXTENSION_ID, notifications);
		}

	private void ClearNotifications()
        {
			var notifications = PlayerPrefs.GetString(LOCAL_NOTIFICATION_EXTENSION_ID, string.Empty);
			
			// Empty entries are dropped, so an empty stored string cancels nothing.
			var ids = notifications.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
			
			foreach(string i in ids)
			{
				var id = int.Parse(i);
				Debug.Log("Canceling item: " + id);
				EtceteraAndroid.cancelNotification(id);
			}
			
			PlayerPrefs.SetString(LOCAL_NOTIFICATION_EXTENSION_ID, string.Empty);
        }
    }
}
