using System.Collections.Generic;
using System.Globalization;

namespace Fillwords.Utils.Localization
{
	public class LocalizationUtils
	{
		private static LocalizationUtils _instance;

		/// <summary>
		/// The locales that ship a strings file, Resources/Strings/{locale}.txt.
		/// </summary>
		public readonly List<string> LocaleNames = new List<string> { "en" };

		public static LocalizationUtils Instance
		{
			get { return _instance ?? (_instance = new LocalizationUtils()); }
		}

		/// <summary>
		/// The device's language when strings ship for it, else the first locale.
		/// </summary>
		public string CurrentLocale
		{
			get
			{
				string deviceLocale = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				return LocaleNames.Contains(deviceLocale) ? deviceLocale : LocaleNames[0];
			}
		}

		public bool IsRussianDeviceLocale()
		{
			return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru";
		}
	}
}
