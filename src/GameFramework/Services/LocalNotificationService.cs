/*
 * Schedules the configured repeating local notifications through UTNotifications while the app is
 * paused, and removes them when the app returns. Start and each resume hide shown notifications
 * and cancel scheduled ones. Each pause schedules every valid entry again.
 */
using System;
using UnityEngine;
using UTNotifications;
using GameFoundation.Services;

namespace GameFramework.Services
{
    public class LocalNotificationService : MonoBehaviour, GameFoundation.Services.ILocalNotificationService
    {
        [Serializable]
        private class Notification
        {
            public string msg;
            /// <summary>
            /// Parsed with DateTime.TryParse; a time-only string such as "20:00" means today at
            /// that time.
            /// </summary>
            public string time;
            public LocalNotificationRepeatType LocalNotificationRepeatInterval;
            public string soundName;
        }

        [SerializeField] private Notification[] _notifications;

        /// <summary>
        /// Notification ids come from this counter, which is shared by all instances and never
        /// reset, so each scheduling gets a new id.
        /// </summary>
        private static int _androidNotificationBaseId = 0;

        private void Awake()
        {
            //初始化通知系统
            var success = Manager.Instance.Initialize(true, 0, false);
            // The badge is cleared only when initialization succeeds.
            if (success) {
                Manager.Instance.SetBadge(0);
            }
        }

        private void Start()
        {
            Clear();
            End();
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus) {
                Begin();
            }
            else {
                Clear();
                End();
            }
        }

        public void Begin()
        {
            foreach (var item in _notifications) {
                // Entries without a message or time, or whose time does not parse, are skipped.
                if (string.IsNullOrEmpty(item.msg) || string.IsNullOrEmpty(item.time)) {
                    continue;
                }

                DateTime date;
                if (!DateTime.TryParse(item.time, out date)) {
                    continue;
                }

                ScheduleNotification(item.msg, date, item.LocalNotificationRepeatInterval, item.soundName);
            }
        }

        public void End()
        {
            Manager.Instance.CancelAllNotifications();
            Manager.Instance.SetBadge(0);
        }

        public void Clear()
        {
            Manager.Instance.HideAllNotifications();
        }
        
        public void ScheduleNotification(string msg, DateTime date, LocalNotificationRepeatType repeatInterval = LocalNotificationRepeatType.EveryDay, string soundName = null)
        {
            //机器未来自动每天定时推送
            if (date < DateTime.Now) {
                // Moves a past time one day ahead, so at 21:00 an entry for "20:00" fires tomorrow
                // at 20:00. A date more than a day old stays in the past.
                date = date.AddDays(1);
            }
            
            int notificationID = _androidNotificationBaseId++;
            // Any other enum value throws ArgumentOutOfRangeException, which ends Begin's loop.
            var interval = repeatInterval switch {
                LocalNotificationRepeatType.EveryDay => TimeSpan.FromDays(1),
                LocalNotificationRepeatType.EveryHour => TimeSpan.FromHours(1),
                LocalNotificationRepeatType.EveryMinute => TimeSpan.FromMinutes(1),
                LocalNotificationRepeatType.EverySecond => TimeSpan.FromSeconds(1),
                _ => throw new ArgumentOutOfRangeException(nameof(repeatInterval), repeatInterval, null)
            };
            
            // The interval is passed in whole seconds, e.g. 86400 for EveryDay. The title is empty
            // and msg is the body text.
            Manager.Instance.ScheduleNotificationRepeating(date, (int)interval.TotalSeconds, string.Empty, msg, notificationID);
        }
    }
}
