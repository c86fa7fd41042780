/*
 * Snapshots the player's hint count, no-ads flag and per-locale score from PlayerSettings into a
 * key-to-integer map, and turns that map into a flat "key;value;key;value" string and back. The
 * string constructor parses that format, and GetParametersString produces it. SaveState writes
 * whatever keys the map holds back into PlayerSettings. Version is the sum of all locale scores,
 * so two snapshots can be compared by progress.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Fillwords.Utils.Localization;

namespace Fillwords.Models
{
	public class GameState
	{
		private static readonly char Delimiter = ';';

		private static readonly string HintsCountParameter = "h";
		private static readonly string NoAdsParameter = "na";

		/// <summary>
		/// Sum of values whose keys are locale names; 0 for empty or odd-length input, -1 after a
		/// parse failure.
		/// </summary>
		private int _version;

		private Dictionary<string, int> _parameters = new Dictionary<string, int>();

		public GameState()
		{
			_parameters[HintsCountParameter] = PlayerSettings.Instance.HintsAmount;
			_parameters[NoAdsParameter] = PlayerSettings.Instance.NoAds ? 1 : 0;
			List<string> localeIds = LocalizationUtils.Instance.LocaleNames;
			for (int i = 0; i < localeIds.Count; ++i)
			{
				int score = PlayerSettings.Instance.CurrentScore(localeIds[i]);
				_parameters[localeIds[i]] = score;
				_version += score;
			}
		}

		public GameState(string data)
		{
			try
			{
				if (string.IsNullOrEmpty(data))
				{
					return;
				}
				// "h;3;na;0;en;12" splits into six items, read as three pairs; an odd item count
				// leaves the map empty.
				string[] keyValuePairs = data.Trim().Split(Delimiter);
				if (keyValuePairs.Length % 2 != 0)
				{
					return;
				}
				for (int i = 0; i < keyValuePairs.Length; i += 2)
				{
					string key = keyValuePairs[i].Trim();
					// A non-numeric value throws here; the catch then drops any pairs already
					// read, so no half-parsed state survives.
					int value = int.Parse(keyValuePairs[i + 1].Trim());
					_parameters[key] = value;
					// Only locale keys add to the version, so the example above gives Version 12.
					if (LocalizationUtils.Instance.LocaleNames.Contains(key))
					{
						_version += _parameters[key];
					}
				}
			}
			catch (Exception)
			{
				_version = -1;
				_parameters.Clear();
			}
		}

		public int Version
		{
			get { return _version; }
		}

		/// <summary>
		/// Each setting is written only if its key is present, so a partial snapshot leaves the
		/// other settings untouched.
		/// </summary>
		public void SaveState()
		{
			if (_parameters.ContainsKey(HintsCountParameter))
			{
				PlayerSettings.Instance.UpdateHints(_parameters[HintsCountParameter]);
			}
			if (_parameters.ContainsKey(NoAdsParameter))
			{
				PlayerSettings.Instance.UpdateNoAds(_parameters[NoAdsParameter]);
			}
			List<string> localeIds = LocalizationUtils.Instance.LocaleNames;
			for (int i = 0; i < localeIds.Count; ++i)
			{
				if (_parameters.ContainsKey(localeIds[i]))
				{
					PlayerSettings.Instance.UpdateProgress(_parameters[localeIds[i]], localeIds[i]);
				}
			}
		}

		public string GetParametersString()
		{
			StringBuilder result = new StringBuilder();
			foreach (KeyValuePair<string, int> parameter in _parameters)
			{
				// A separator goes between pairs as well as inside them, so the output splits into
				// an even item count for the string constructor.
				if (result.Length > 0)
				{
					result.Append(Delimiter);
				}
				result.Append(parameter.Key).Append(Delimiter).Append(parameter.Value);
			}
			return result.ToString();
		}
	}
}
