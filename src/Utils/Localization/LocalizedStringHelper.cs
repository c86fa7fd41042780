/*
 * Gives UI text by key for the current locale, parsing that locale's strings file on the first
 * lookup and caching it per locale; an absent key returns the given default, or the key itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fillwords.Utils.Localization
{
	/// <summary>
	/// Reads the current locale's strings file, one "Key=Value" a line.
	/// </summary>
	public class LocalizedStringHelper
	{
		private static LocalizedStringHelper _instance;

		private readonly Dictionary<string, Dictionary<string, string>> _strings = new Dictionary<string, Dictionary<string, string>>();

		public static LocalizedStringHelper Instance
		{
			get { return _instance ?? (_instance = new LocalizedStringHelper()); }
		}

		public string LocalizedString(string key)
		{
			return LocalizedString(key, key);
		}

		public string LocalizedString(string key, string defaultValue)
		{
			string locale = LocalizationUtils.Instance.CurrentLocale;
			Dictionary<string, string> strings;
			if (!_strings.TryGetValue(locale, out strings))
			{
				strings = _strings[locale] = new Dictionary<string, string>();
				foreach (string line in Resources.Load<TextAsset>("Strings/" + locale).text.Split('\n'))
				{
					// Only the first '=' splits, so "A=b=c" maps A to "b=c"; lines with no '=' or
					// nothing before it are skipped, Trim drops a CRLF file's '\r', and a repeated
					// key keeps its last value.
					int separator = line.IndexOf('=');
					if (separator > 0)
					{
						strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
					}
				}
			}
			string value;
			return strings.TryGetValue(key, out value) ? value : defaultValue;
		}
	}
}
