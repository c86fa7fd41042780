using System.Globalization;
using Fillword.Utils;
using Fillwords.Controllers;
using Fillwords.Example;
using Fillwords.Models;
using Fillwords.Utils.Localization;
using Fillwords.Utils.Share;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fillwords.Tests
{
	/// <summary>
	/// A new player's device and a new scene, built by the start's own code.
	/// </summary>
	public static class Scenes
	{
		public static GameScene Fresh()
		{
			PlayerPrefs.DeleteAll();
			AudioSource.Played.Clear();
			Social.ReportedScores.Clear();
			Social.ReportedProgress.Clear();
			NotificationUtil.Scheduled.Clear();
			DeviceShare.Sent.Clear();
			Billing.AnswerPaid = false;
			CultureInfo.CurrentUICulture = new CultureInfo("en-US");
			return GameScene.Build();
		}

		/// <summary>
		/// Starts the round at that pack and level, unlocked as far as that level.
		/// </summary>
		public static GameScene Play(int packId, int levelId, string boardState = "")
		{
			GameScene scene = Fresh();
			PlayerSettings.Instance.LastActivePackId = PlayerSettings.Instance.UnlockedPackId = packId;
			PlayerSettings.Instance.SetLastActiveLevelId(packId, levelId);
			PlayerSettings.Instance.SetUnlockedLevelId(packId, levelId);
			PlayerSettings.Instance.SetBoardState(packId, boardState);
			scene.Run("play");
			return scene;
		}

		public static string Localized(string key)
		{
			return LocalizedStringHelper.Instance.LocalizedString(key);
		}
	}
}
