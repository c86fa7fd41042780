/*
 * Unit tests for the model layer. Each test first calls Fresh() to wipe player prefs and the
 * recorded fakes and rebuild the scene. It then drives the PlayerSettings, GameState, PlayerInfo,
 * Notifications and PacksInfo singletons and asserts on what they return or schedule. Fresh() runs
 * first because these singletons and recorders are shared between tests.
 */
using System;
using System.Linq;
using Fillword.Utils;
using Fillwords.Models;
using Fillwords.Utils;
using Xunit;
using static Fillwords.Tests.Scenes;

namespace Fillwords.Tests
{
	public class ModelTests
	{
		[Fact]
		public void GameStateCarriesHintsNoAdsAndProgressThroughItsString()
		{
			Fresh();
			PlayerSettings.Instance.HintsAmount = 7;
			PlayerSettings.Instance.UpdateNoAds(1);
			PlayerSettings.Instance.UpdateProgress(4, "en");
			// One GameState is written to its parameter string and a new one is parsed from it, so
			// the string round trip is what gets checked.
			GameState state = new GameState(new GameState().GetParametersString());
			Assert.Equal(4, state.Version);

			// Resetting before SaveState makes every restored value come from the parsed string
			// alone.
			Fresh();
			state.SaveState();
			Assert.Equal(7, PlayerSettings.Instance.HintsAmount);
			Assert.True(PlayerSettings.Instance.NoAds);
			Assert.Equal(1, PlayerSettings.Instance.UnlockedPackId);
			Assert.Equal(4, PlayerSettings.Instance.CurrentScore());
		}

		/// <summary>
		/// Three fields parse with version 0, and a fourth non-numeric field gives version -1.
		/// </summary>
		[Theory]
		[InlineData("h;3;en", 0)]
		[InlineData("h;3;en;x", -1)]
		public void MalformedGameStateIsMarkedByItsVersion(string data, int version)
		{
			Fresh();
			Assert.Equal(version, new GameState(data).Version);
		}

		[Fact]
		public void PlayerInfoReadsBackItsDescription()
		{
			PlayerInfo info = new PlayerInfo(new PlayerInfo("id1", 12, true, 80).Description());
			Assert.Equal(("id1", 12, true, 80), (info.id, info.score, info.isBot, info.speed));
			// A description without the expected fields leaves id null.
			Assert.Null(new PlayerInfo("id1 twelve").id);
		}

		[Fact]
		public void NotificationsAreScheduledByIdWithLocalizedTexts()
		{
			Fresh();
			Notifications.Instance.UpdateDailyLevelNotification();
			// Daily notification ids are 2000 plus each configured delay in days.
			Assert.Equal(Consts.DailyNotificationsDelaysDays.Select(days => 2000 + days), NotificationUtil.Scheduled.Keys.OrderBy(id => id));
			string title = Localized("Notification.DailyLevel.Title");
			Assert.Equal(new[] { title, title, Localized("Notification.DailyLevel.Message"), "86400" }, NotificationUtil.Scheduled[2001]);

			// A sale 30 seconds away schedules nothing, while one an hour away schedules id 2.
			PlayerSettings.Instance.SaleStartDate = DateTime.Now.AddSeconds(30);
			Notifications.Instance.UpdateSaleNotification();
			Assert.False(NotificationUtil.Scheduled.ContainsKey(2));
			PlayerSettings.Instance.SaleStartDate = DateTime.Now.AddHours(1);
			Notifications.Instance.UpdateSaleNotification();
			Assert.True(NotificationUtil.Scheduled.ContainsKey(2));

			// Both calls use id 1000, so the second replaces the first and field 3 holds "20".
			Notifications.Instance.TestNotification(10);
			Notifications.Instance.TestNotification(20);
			Assert.Equal("20", NotificationUtil.Scheduled[1000][3]);
		}

		[Fact]
		public void PacksInfoConvertsScoresAndLevels()
		{
			Fresh();
			PacksInfo packsInfo = Singleton<PacksInfo>.Instance;
			Assert.Equal(new IntVector2(1, 1), packsInfo.ScoreToLevelInfo(4));
			// Score 5 equals TotalScore, which is past the last level, and maps to (-1, 0).
			Assert.Equal(new IntVector2(-1, 0), packsInfo.ScoreToLevelInfo(5));
			Assert.Equal(4, packsInfo.LevelInfoToScore(new IntVector2(1, 1)));
			Assert.Equal(5, packsInfo.TotalScore());
			Assert.Equal("Wordsmith", packsInfo.PackTitle(1));
			// An unknown pack id gives an empty title.
			Assert.Equal(string.Empty, packsInfo.PackTitle(9));
		}
	}
}
