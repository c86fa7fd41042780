/*
 * Plays whole game flows through the text-driven scenes and checks both the screen and what the
 * stubbed services recorded: scores, achievements, analytics events, shares, reminders and billing
 * answers. Fresh opens a new player's start, and Play opens a given pack and level.
 */
using System.Globalization;
using System.Linq;
using Fillword.Utils;
using Fillwords.Controllers;
using Fillwords.Example;
using Fillwords.Models;
using Fillwords.Models.Server;
using Fillwords.Utils;
using Fillwords.Utils.Share;
using UnityEngine;
using Xunit;
using static Fillwords.Tests.Scenes;

namespace Fillwords.Tests
{
	public class GameFlowTests
	{
		[Fact]
		public void StartAnswersEveryLineAndShowsAFoundWord()
		{
			GameScene scene = Fresh();
			scene.Run("play");
			Assert.Contains("Word: CAT ✓", scene.Run("trace cat"));
			// Empty and unknown commands print the command list, and a command for a control that
			// is not shown says so.
			Assert.Contains("Commands:", scene.Run(""));
			Assert.Contains("Commands:", scene.Run("fly"));
			Assert.Contains("not on the screen", scene.Run("close"));
		}

		[Fact]
		public void NewPlayerStartsAtTheFirstLevelAndScoresAsLevelsUnlock()
		{
			GameScene scene = Fresh();
			Assert.Contains("Word: ___", scene.Run("play"));
			Assert.Equal("C A T", scene.board.charactersText.text);
			Assert.Contains("startLevelSound", AudioSource.Played);
			Assert.True(Singleton<AdsController>.Instance.IsBannerShown);
			Assert.Equal(Localized("Tutorial.Game.OneWord"), scene.dialogs.messageText.text);
			Assert.Equal(0, PlayerSettings.Instance.CurrentScore());
			scene.Run("ok");
			// Finishing the first level, CAT, raises the score from 0 to 1 and opens the second
			// tutorial.
			scene.Run("trace cat");
			Assert.Equal(1, PlayerSettings.Instance.CurrentScore());
			Assert.Equal(Localized("Tutorial.Game.TwoWord"), scene.dialogs.messageText.text);
		}

		[Fact]
		public void StatisticShowsTheServersCountOfPlayersPastTheLevel()
		{
			GameScene scene = Fresh();
			PlayerSettings.Instance.SetUnlockedLevelId(0, 2);
			// Stores this device's score in the in-memory server before play, so the statistic
			// counts one player.
			Singleton<ServerRequestManager>.Instance.SendRequest(new SetScoreRequest());
			scene.Run("play");
			Assert.Equal(string.Format(Localized("Game.Statistic"), 1), scene.game.statisticText.text);
		}

		[Fact]
		public void CompletingAPackShowsItsTitleReportsAndMovesOn()
		{
			GameScene scene = Play(0, 2);
			scene.Run("ok");
			scene.Run("trace tea");
			scene.Run("trace rate");
			string screen = scene.Run("trace tear");
			Assert.Contains("Pack: " + string.Format(Localized("LevelComplete.Pack"), "First steps"), screen);
			// Pack 0's title shows and the next pack starts on LAMP; the leaderboard gets the
			// score of 3, and pack 0's achievement is reported at 100.
			Assert.Equal("L A M P", scene.board.charactersText.text);
			Assert.Equal(3, PlayerSettings.Instance.CurrentScore());
			Assert.Equal(3, Social.ReportedScores["YOUR_LEADERBOARD_ID"]);
			Assert.Equal(100, Social.ReportedProgress[GPGSIds.Achievements[0]]);
			Assert.Contains(Singleton<Analytics>.Instance.Events, e => e.StartsWith("playing_level_time score=2 "));
			int playersAtThree = 0;
			Singleton<ServerRequestManager>.Instance.SendRequest(new ScoreCountRequest(3, count => playersAtThree = count, null));
			Assert.Equal(1, playersAtThree);
		}

		[Fact]
		public void ReplayingAnEarlierLevelKeepsTheFurthestProgress()
		{
			GameScene scene = Play(1, 1);
			PlayerSettings.Instance.LastActivePackId = 0;
			scene.router.OnPlayClick();
			scene.Run("trace cat");
			// Finishing pack 0's first level again moves that pack on to level 1 but leaves the
			// score at 4 instead of raising it.
			Assert.Equal(1, PlayerSettings.Instance.LastActiveLevelId(0));
			Assert.Equal(4, PlayerSettings.Instance.CurrentScore());
		}

		[Fact]
		public void FinishingTheLastPackLeadsToThePackSelection()
		{
			GameScene scene = Play(1, 1);
			foreach (string word in new[] { "stone", "note", "tone", "ones" })
			{
				scene.Run("trace " + word);
			}
			// After the last pack's last level, the pack selection replaces the game and pack 1's
			// achievement is reported.
			Assert.True(scene.router.selectPackView.activeSelf);
			Assert.False(scene.router.gameView.activeSelf);
			Assert.Equal(100, Social.ReportedProgress[GPGSIds.Achievements[1]]);
		}

		[Fact]
		public void DailyLevelGivesHintsWrapsAndSchedulesReminders()
		{
			GameScene scene = Fresh();
			// Daily levels use pack id -1, and its last level is set to 1 before play.
			PlayerSettings.Instance.SetLastActiveLevelId(-1, 1);
			scene.Run("daily");
			scene.Run("trace lime");
			scene.Run("trace mile");
			Assert.Equal(string.Format(Localized("Dialog.ReceiveHints.Message"), 3), scene.dialogs.messageText.text);
			// The three starting hints plus the three-hint daily bonus give 6, and the daily level
			// index wraps back to 0.
			Assert.Equal(6, PlayerSettings.Instance.HintsAmount);
			Assert.Equal(0, PlayerSettings.Instance.LastActiveLevelId(-1));
			Assert.True(NotificationUtil.Scheduled.ContainsKey(2001));
			scene.Run("ok");
			Assert.True(scene.router.mainMenuView.activeSelf);
		}

		[Fact]
		public void HintsRevealLettersAndWithoutHintsOpenTheStoreOrTheVkPost()
		{
			GameScene scene = Play(1, 0);
			Assert.Contains("Word: L___", scene.Run("hint"));
			// One hint reveals L and leaves 2 of the starting 3.
			Assert.Equal("2", scene.game.hintButtonView.hintsAmountText.text);

			PlayerSettings.Instance.HintsAmount = 0;
			scene.Run("hint");
			Assert.True(scene.purchases.storeView.activeSelf);
			scene.Run("close");

			// With a Russian device language and no hints, the offer to post to the VK wall
			// appears, and OK posts and grants 3 hints.
			CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
			scene.Run("hint");
			scene.Run("ok");
			Assert.Equal(3, PlayerSettings.Instance.HintsAmount);
			Assert.Equal("3", scene.game.hintButtonView.hintsAmountText.text);
			Assert.StartsWith("VK wall: ", DeviceShare.Sent.Single());
			PlayerSettings.Instance.HintsAmount = 0;
			scene.Run("hint");
			Assert.False(scene.dialogs.dialogView.activeSelf);
		}

		[Fact]
		public void RewardedHintIsCappedPerLevelAndResetOnCompletion()
		{
			GameScene scene = Play(0, 0);
			Assert.False(scene.game.RewardedHintCanvasGroup.gameObject.activeSelf);

			scene = Play(1, 0);
			Assert.True(scene.game.RewardedHintCanvasGroup.gameObject.activeSelf);
			scene.Run("adhint");
			Assert.Contains("Word: LA__", scene.Run("adhint"));
			// Two rewarded videos reveal L and A, then the button hides for this level.
			Assert.False(scene.game.RewardedHintCanvasGroup.gameObject.activeSelf);
			scene.Run("trace lamp");
			scene.Run("trace palm");
			// Finishing the level resets the rewarded-hint count kept under 3 to 0.
			Assert.Equal(0, PlayerSettings.Instance.GetRewardedHintsUsed(3));
		}

		[Fact]
		public void SkippingALevelNeedsAPaidPurchase()
		{
			GameScene scene = Play(1, 0);
			scene.Run("skip");
			Assert.Equal(Localized("Dialog.SkipLevel.Message"), scene.dialogs.messageText.text);
			// The stub billing answers unpaid, so OK reveals nothing.
			Assert.Contains("Word: ____", scene.Run("ok"));

			Billing.AnswerPaid = true;
			scene.Run("skip");
			Assert.Contains("Word: LAMP\n", scene.Run("ok"));
			// A paid skip reveals LAMP without marking it found: the found line is empty and each
			// word's number is 4.
			Assert.Equal("\nlamp;4;palm;4", PlayerSettings.Instance.GetBoardState(1));
		}

		[Fact]
		public void BonusHintsTargetIsMadeOnTheFirstStart()
		{
			GameScene scene = Fresh();
			scene.Run("play");
			// The first start sets the bonus-hints target to 3 extra words, shown with 0
			// collected.
			Assert.Equal(3, PlayerSettings.Instance.BonusHintsAimWordsAmount);
			scene.Run("ok");
			scene.Run("bonus");
			Assert.Equal(string.Format(Localized("BonusHints.Info.Message"), 3, 0), scene.dialogs.messageText.text);
		}

		[Fact]
		public void AskFriendsSharesAndMenuWaitsForTheLevelToComplete()
		{
			GameScene scene = Play(1, 0);
			scene.Run("ask");
			// Pack id 1 and level 0 are shown counted from 1.
			Assert.Contains("pack 2, level 1", DeviceShare.Sent.Single());

			scene.Trace("lamp");
			scene.Trace("palm");
			scene.game.OnMainMenuClick();
			// A menu click while the level completion is still pending keeps the game view until
			// frames run.
			Assert.True(scene.router.gameView.activeSelf);
			scene.RunFrames();
			scene.Run("menu");
			Assert.True(scene.router.selectPackView.activeSelf);
		}

		[Fact]
		public void RateDialogOpensOnceAfterEnoughLevels()
		{
			GameScene scene = Play(0, 2);
			// After two passed levels the rate dialog opens once, and cancelling then playing
			// again does not reopen it.
			Assert.Equal(Localized("Dialog.RateApp.Message"), scene.dialogs.messageText.text);
			scene.Run("cancel");
			scene.router.OnPlayClick();
			Assert.False(scene.dialogs.dialogView.activeSelf);
		}
	}
}
