// Stand-in for the device's local notifications: it keeps what is scheduled, by id, a later call with
// the same id replacing the earlier one.
using System.Collections.Generic;

namespace Fillword.Utils
{
	public static class NotificationUtil
	{
		public static readonly Dictionary<int, string[]> Scheduled = new Dictionary<int, string[]>();

		public static void NotificationMessage(int id, string title, string ticker, string message, int delaySeconds)
		{
			Scheduled[id] = new[] { title, ticker, message, delaySeconds.ToString() };
		}
	}
}
