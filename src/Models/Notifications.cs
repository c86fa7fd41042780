/*
 * Lazily created singleton that schedules local notifications through NotificationUtil. It
 * schedules repeating daily-level reminders at configured day offsets, a reminder timed after the
 * sale start date, and a test notification with literal texts. Delays are passed in seconds. The
 * title string is passed as both of the first two text arguments.
 */
using System;
using Fillwords.Utils.Localization;
using Fillword.Utils;

namespace Fillwords.Models
{
	public class Notifications 
	{
		/// <summary>
		/// Base id; each daily reminder adds its day offset, so reminders for different offsets get
		/// distinct ids.
		/// </summary>
		private static readonly int DailyLevelNotificationId = 2000;
		private static readonly int SaleNotificationId = 2;
		private static readonly int TestNotificationId = 1000;

		private static Notifications _instance;

		private Notifications()
		{
		}

		public static Notifications Instance
		{
			get
			{
				return _instance ?? (_instance = new Notifications());
			}
		}

		public void UpdateDailyLevelNotification()
		{
			foreach (int delayDay in Consts.DailyNotificationsDelaysDays)
			{
				// A 3-day offset gives id 2003 and a delay of 3 × 86400 = 259200 seconds.
				NotificationUtil.NotificationMessage(DailyLevelNotificationId + delayDay,
					LocalizedStringHelper.Instance.LocalizedString("Notification.DailyLevel.Title", string.Empty),
					LocalizedStringHelper.Instance.LocalizedString("Notification.DailyLevel.Title", string.Empty),
					LocalizedStringHelper.Instance.LocalizedString("Notification.DailyLevel.Message", string.Empty),
					delayDay * 24 * 60 * 60);
			}
		}

		public void UpdateSaleNotification()
		{
			// Seconds until the sale starts; negative once the start date has passed.
			int delaySec = (int)(PlayerSettings.Instance.SaleStartDate - DateTime.Now).TotalSeconds;
			// Nothing is scheduled unless the sale is more than a minute away; the notification
			// fires 60 seconds after the start.
			if (delaySec > 60)
			{
				NotificationUtil.NotificationMessage(SaleNotificationId,
					LocalizedStringHelper.Instance.LocalizedString("Notification.Sale.Title", string.Empty),
					LocalizedStringHelper.Instance.LocalizedString("Notification.Sale.Title", string.Empty),
					LocalizedStringHelper.Instance.LocalizedString("Notification.Sale.Message", string.Empty),
					delaySec + 60);
			}
		}

		public void TestNotification(int delaySec = 10)
		{
			NotificationUtil.NotificationMessage(TestNotificationId,
				"Test Notification Title",
				"Test Notification Title",
				"Message",
				delaySec);
		}
	}
}
