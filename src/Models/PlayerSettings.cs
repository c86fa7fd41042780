/*
 * A lazily created single instance wraps PlayerPrefs in typed members; every getter reads the
 * stored value afresh and every setter writes at once, so nothing is cached here. Progress and
 * board-state keys get a locale prefix from LocaleKey, while hints, flags, dates and rewarded-hint
 * counts use plain keys shared by all locales. Dates are stored as the string of
 * DateTime.ToBinary.
 */
using System;
using Fillwords.Utils;
using Fillwords.Utils.Localization;
using UnityEngine;

namespace Fillwords.Models
{
	/// <summary>
	/// The player's settings and progress, kept in PlayerPrefs. Progress (unlocked and last active pack
	/// and level) and board states are kept per locale; pack -1 is the daily level.
	/// </summary>
	public class PlayerSettings
	{
		private static PlayerSettings _instance;

		private PlayerSettings()
		{
		}

		public static PlayerSettings Instance
		{
			// Created on first use with no lock.
			get { return _instance ?? (_instance = new PlayerSettings()); }
		}

		public int HintsAmount
		{
			// A player with no stored value starts with 3 hints.
			get { return PlayerPrefs.GetInt("HintsAmount", 3); }
			set { PlayerPrefs.SetInt("HintsAmount", value); }
		}

		public bool NoAds
		{
			// Only a stored 1 counts as no ads; a missing key reads as 0.
			get { return PlayerPrefs.GetInt("NoAds") == 1; }
		}

		public int PlayingLevelTime
		{
			get { return PlayerPrefs.GetInt("PlayingLevelTime"); }
			set { PlayerPrefs.SetInt("PlayingLevelTime", value); }
		}

		/// <summary>
		/// -1 until the first bonus target is made.
		/// </summary>
		public int BonusHintsAimWordsAmount
		{
			get { return PlayerPrefs.GetInt("BonusHintsAimWordsAmount", -1); }
			set { PlayerPrefs.SetInt("BonusHintsAimWordsAmount", value); }
		}

		public int BonusHintsRemainWordsAmount
		{
			get { return PlayerPrefs.GetInt("BonusHintsRemainWordsAmount"); }
			set { PlayerPrefs.SetInt("BonusHintsRemainWordsAmount", value); }
		}

		public bool IsHintsTutorialShown
		{
			get { return PlayerPrefs.GetInt("IsHintsTutorialShown") == 1; }
			set { PlayerPrefs.SetInt("IsHintsTutorialShown", value ? 1 : 0); }
		}

		public bool IsExtraWordsTutorialShown
		{
			get { return PlayerPrefs.GetInt("IsExtraWordsTutorialShown") == 1; }
			set { PlayerPrefs.SetInt("IsExtraWordsTutorialShown", value ? 1 : 0); }
		}

		public DateTime LastDailyLevelCompleteDate
		{
			get { return GetDate("LastDailyLevelCompleteDate"); }
			set { SetDate("LastDailyLevelCompleteDate", value); }
		}

		public DateTime LastSocialMessagePostDate
		{
			get { return GetDate("LastSocialMessagePostDate"); }
			set { SetDate("LastSocialMessagePostDate", value); }
		}

		public DateTime SaleStartDate
		{
			get { return GetDate("SaleStartDate"); }
			set { SetDate("SaleStartDate", value); }
		}

		public int LastActivePackId
		{
			// A missing key reads as pack 0, and likewise level 0 for the per-pack level getters
			// below.
			get { return PlayerPrefs.GetInt(LocaleKey("LastActivePackId")); }
			set { PlayerPrefs.SetInt(LocaleKey("LastActivePackId"), value); }
		}

		public int UnlockedPackId
		{
			get { return PlayerPrefs.GetInt(LocaleKey("UnlockedPackId")); }
			set { PlayerPrefs.SetInt(LocaleKey("UnlockedPackId"), value); }
		}

		public int LastActiveLevelId(int packId)
		{
			// The pack id is appended to the key, so pack -1 uses "<locale>.LastActiveLevelId-1".
			return PlayerPrefs.GetInt(LocaleKey("LastActiveLevelId" + packId));
		}

		public void SetLastActiveLevelId(int packId, int levelId)
		{
			PlayerPrefs.SetInt(LocaleKey("LastActiveLevelId" + packId), levelId);
		}

		public int UnlockedLevelId(int packId)
		{
			return PlayerPrefs.GetInt(LocaleKey("UnlockedLevelId" + packId));
		}

		public void SetUnlockedLevelId(int packId, int levelId)
		{
			PlayerPrefs.SetInt(LocaleKey("UnlockedLevelId" + packId), levelId);
		}

		public string GetBoardState(int packId)
		{
			return PlayerPrefs.GetString(LocaleKey("BoardState" + packId));
		}

		public void SetBoardState(int packId, string state)
		{
			PlayerPrefs.SetString(LocaleKey("BoardState" + packId), state);
		}

		public int GetRewardedHintsUsed(int fullLevelId)
		{
			// Keyed by FullLevelId without a locale prefix, so the count is shared by all locales.
			return PlayerPrefs.GetInt("RewardedHintsUsed" + fullLevelId);
		}

		public void SetRewardedHintsUsed(int fullLevelId, int amount)
		{
			PlayerPrefs.SetInt("RewardedHintsUsed" + fullLevelId, amount);
		}

		public int CurrentScore()
		{
			return CurrentScore(LocalizationUtils.Instance.CurrentLocale);
		}

		/// <summary>
		/// The score of the furthest unlocked pack and level in that locale.
		/// </summary>
		public int CurrentScore(string locale)
		{
			// The locale is passed explicitly to LocaleKey, so another locale's score can be read
			// without switching the current one.
			int packId = PlayerPrefs.GetInt(LocaleKey("UnlockedPackId", locale));
			return Singleton<PacksInfo>.Instance.LevelInfoToScore(
				new IntVector2(packId, PlayerPrefs.GetInt(LocaleKey("UnlockedLevelId" + packId, locale))));
		}

		public void UpdateHints(int hintsAmount)
		{
			HintsAmount = hintsAmount;
		}

		public void UpdateNoAds(int noAds)
		{
			PlayerPrefs.SetInt("NoAds", noAds);
		}

		/// <summary>
		/// Sets that locale's furthest unlocked pack and level to the score's. A score past the
		/// last level stands for the last pack fully unlocked.
		/// </summary>
		public void UpdateProgress(int score, string locale)
		{
			PacksInfo packsInfo = Singleton<PacksInfo>.Instance;
			IntVector2 levelInfo = packsInfo.ScoreToLevelInfo(score);
			// A negative pack from ScoreToLevelInfo is replaced by the last pack and a level id
			// equal to its level count; with pack level counts of 3 and 2, and so two packs, that
			// stores pack 1, level 2.
			if (levelInfo.x < 0)
			{
				levelInfo = new IntVector2(packsInfo.PacksCount - 1, packsInfo.packLevelsCount[packsInfo.PacksCount - 1]);
			}
			PlayerPrefs.SetInt(LocaleKey("UnlockedPackId", locale), levelInfo.x);
			PlayerPrefs.SetInt(LocaleKey("UnlockedLevelId" + levelInfo.x, locale), levelInfo.y);
		}

		private static string LocaleKey(string key, string locale = null)
		{
			// A null locale means the current one, giving keys such as "<locale>.UnlockedPackId".
			return (locale ?? LocalizationUtils.Instance.CurrentLocale) + "." + key;
		}

		private static DateTime GetDate(string key)
		{
			// A missing key parses the default string, which gives DateTime.MinValue.
			return DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key, DateTime.MinValue.ToBinary().ToString())));
		}

		private static void SetDate(string key, DateTime value)
		{
			// ToBinary keeps the DateTime's Kind along with its ticks, and FromBinary in GetDate
			// restores both.
			PlayerPrefs.SetString(key, value.ToBinary().ToString());
		}
	}
}
