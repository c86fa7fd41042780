/*
 * Fixed tuning numbers for hints and rewards, wrong-word limits, the rate and share prompts and
 * reminder notifications, read by the game at run time.
 */
namespace Fillword.Utils
{
	public static class Consts
	{
		public const int DailyLevelHintsBonus = 3;
		/// <summary>
		/// Static readonly rather than const, since C# allows no const arrays, so any code can
		/// still reassign its elements.
		/// </summary>
		public static readonly int[] DailyNotificationsDelaysDays = { 1, 3, 7 };

		public const int MinExtraWordLength = 3;
		public const int HintsTutorialMaxTryWrongWordCount = 3;
		public const int MaxTryWrongWordCount = 2;

		public const int RateAppDialogMinPassedLevelsCount = 2;
		public const string StoreUrl = "market://details?id=com.example.fillwords";

		public const int SocialPostDelayHours = 24;
		public const int SocialPostHintsBonus = 3;

		public const int RewardedHintMinAvailableLevel = 1;
		public const int RewardedHintMaxCountByLevel = 2;
		public const int RewardedHintsMaxCountByLevelPurchaser = 3;

		public const int BonusHintsMinWordsAmount = 10;
		public const int BonusHintsMaxWordsAmount = 20;
		public const int BonusWordsForHintRate = 5;
	}
}
