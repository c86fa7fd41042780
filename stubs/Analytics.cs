// Stand-in for the analytics service: it logs each event and keeps the list of them.
using System.Collections.Generic;
using Fillwords.Utils;
using UnityEngine;

namespace Fillwords.Controllers
{
	public class Analytics : Singleton<Analytics>
	{
		public readonly List<string> Events = new List<string>();

		public void TrackEvent(string eventName)
		{
			Log(eventName);
		}

		public void TrackLevelEvent(string eventName, string parameter, int value)
		{
			Log(eventName + " " + parameter + "=" + value);
		}

		public void TrackLevelProgress(bool start, int packId, int levelId)
		{
			Log("level_progress start=" + start + " pack=" + packId + " level=" + levelId);
		}

		public void TrackPlayingLevelTime(int score, int seconds)
		{
			Log("playing_level_time score=" + score + " seconds=" + seconds);
		}

		public void TrackHintsAmountChanges(bool received, int amount, string reason, string source)
		{
			Log("hints_amount received=" + received + " amount=" + amount + " " + reason + " " + source);
		}

		private void Log(string analyticsEvent)
		{
			Events.Add(analyticsEvent);
			Debug.Log("Analytics: " + analyticsEvent);
		}
	}
}
