using System;
using DG.Tweening;
using Fillwords.Models;
using Fillwords.Utils;
using Fillwords.Utils.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Fillwords.Controllers
{
	public class GameProgressController : MonoBehaviour
	{
		public CanvasGroup levelCompleteView;
		public Text titleText;
		public Text packTitleText;

		/// <summary>
		/// Fades the level-complete screen in and out, with the finished pack's title when a pack is
		/// complete, then runs onComplete. By then the last active pack is already the next one.
		/// </summary>
		public void PlayLevelCompleteAnimation(bool isPackComplete, Action onComplete)
		{
			titleText.text = LocalizedStringHelper.Instance.LocalizedString("LevelComplete.Title");
			packTitleText.text = isPackComplete
				? string.Format(LocalizedStringHelper.Instance.LocalizedString("LevelComplete.Pack"),
					Singleton<PacksInfo>.Instance.PackTitle(PlayerSettings.Instance.LastActivePackId - 1))
				: string.Empty;
			levelCompleteView.alpha = 0;
			levelCompleteView.gameObject.SetActive(true);
			DOTween.Sequence()
				.Insert(0, levelCompleteView.DOFade(1, 0.3f))
				.Insert(1.5f, levelCompleteView.DOFade(0, 0.3f))
				.OnComplete(() =>
				{
					levelCompleteView.gameObject.SetActive(false);
					onComplete();
				});
		}
	}
}
