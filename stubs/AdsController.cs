// Stand-in for the ad network: a banner that shows and hides, and a rewarded video that loads in a
// second, tells GameController when it has loaded, "plays" and rewards.
using System;
using DG.Tweening;
using Fillwords.Utils;

namespace Fillwords.Controllers
{
	public class AdsController : Singleton<AdsController>
	{
		public enum RewardedVideoPlacement
		{
			RewardedHint
		}

		private bool _rewardedVideoLoaded;

		public bool IsBannerShown { get; private set; }

		private void Start()
		{
			LoadRewardedVideo();
		}

		private void LoadRewardedVideo()
		{
			DOTween.Sequence().InsertCallback(1f, () =>
			{
				_rewardedVideoLoaded = true;
				Singleton<GameController>.Instance.OnRewardedVideoLoaded();
			});
		}

		public void ShowBannerAd()
		{
			IsBannerShown = true;
		}

		public void HideBannerAd()
		{
			IsBannerShown = false;
		}

		public bool IsRewardedVideoLoaded()
		{
			return _rewardedVideoLoaded;
		}

		public void ShowRewardedVideo(RewardedVideoPlacement placement, Action onRewarded)
		{
			if (_rewardedVideoLoaded)
			{
				_rewardedVideoLoaded = false;
				UnityEngine.Debug.Log("Ads: rewarded video played for " + placement);
				onRewarded();
				LoadRewardedVideo();
			}
		}
	}
}
