// Stand-in for the UTNotifications plug-in (Manager.Instance): keeps the device's scheduled and shown notifications and badge, printing them as a device would.
using System;
using System.Collections.Generic;

namespace UTNotifications
{
    public class ScheduledNotification
    {
        public int id;
        public DateTime nextTime;
        public int intervalSeconds;
        public string title;
        public string text;
    }

    public class Manager
    {
        private static Manager _instance;

        private readonly List<ScheduledNotification> _scheduled = new List<ScheduledNotification>();
        private readonly List<ScheduledNotification> _shown = new List<ScheduledNotification>();
        private int _badge;

        static Manager()
        {
            UnityEngine.EngineHost.Resetting += Reset;
        }

        public static Manager Instance => _instance ?? (_instance = new Manager());

        /// <summary>A fresh device; also done when the engine resets.</summary>
        public static void Reset()
        {
            _instance = null;
        }

        public IReadOnlyList<ScheduledNotification> Scheduled
        {
            get
            {
                ShowDue();
                return _scheduled;
            }
        }

        public IReadOnlyList<ScheduledNotification> Shown
        {
            get
            {
                ShowDue();
                return _shown;
            }
        }


        /// <summary>
        /// Always succeeds and ignores its arguments here, whereas the plug-in sets up the platform
        /// and can fail.
        /// </summary>
        public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
        {
            return true;
        }

        public void SetBadge(int badgeNumber)
        {
            if (_badge != badgeNumber)
            {
                Console.WriteLine("[notification] badge {0}", badgeNumber);
            }

            _badge = badgeNumber;
        }

        public void ScheduleNotificationRepeating(DateTime firstTriggerDateTime, int intervalSeconds, string title, string text, int id)
        {
            ShowDue();
            _scheduled.RemoveAll(x => x.id == id);
            _scheduled.Add(new ScheduledNotification
            {
                id = id,
                nextTime = firstTriggerDateTime,
                intervalSeconds = intervalSeconds,
                title = title,
                text = text
            });
            Console.WriteLine("[notification] scheduled #{0} at {1:yyyy-MM-dd HH:mm:ss} every {2}s: {3}{4}", id,
                firstTriggerDateTime, intervalSeconds, string.IsNullOrEmpty(title) ? "" : title + ": ", text);
        }

        public void CancelAllNotifications()
        {
            ShowDue();
            _scheduled.ForEach(x => Console.WriteLine("[notification] #{0} cancelled", x.id));
            _scheduled.Clear();
        }

        public void HideAllNotifications()
        {
            ShowDue();
            _shown.ForEach(x => Console.WriteLine("[notification] #{0} hidden", x.id));
            _shown.Clear();
        }

        /// <summary>
        /// Notifications whose time has come by the device's clock are shown, and each repeats
        /// after its interval.
        /// </summary>
        private void ShowDue()
        {
            // Notifications come due only when a member of this class runs, unlike a device, which
            // shows them at their time.
            var now = DateTime.Now;
            foreach (var item in _scheduled)
            {
                if (item.nextTime > now)
                {
                    continue;
                }

                _shown.RemoveAll(x => x.id == item.id);
                _shown.Add(item);
                Console.WriteLine("[notification] #{0}: {1}{2}", item.id, string.IsNullOrEmpty(item.title) ? "" : item.title + ": ", item.text);
                while (item.nextTime <= now)
                {
                    item.nextTime = item.nextTime.AddSeconds(item.intervalSeconds);
                }
            }
        }
    }
}
