using Fillwords.Utils;
using Fillwords.Views.Hints;
using UnityEngine;

namespace Fillwords.Controllers
{
	public class PurchasesController : Singleton<PurchasesController>
	{
		public GameObject storeView;

		/// <summary>
		/// Every hints count on the screens, the hint button's and the store's.
		/// </summary>
		public static void UpdateAllHintsAmountText()
		{
			foreach (HintButtonView hintButtonView in FindObjectsOfType<HintButtonView>(true))
			{
				hintButtonView.UpdateState();
			}
		}

		public void OpenStore()
		{
			UpdateAllHintsAmountText();
			storeView.SetActive(true);
		}

		public void OnCloseStoreClick()
		{
			storeView.SetActive(false);
		}

		/// <summary>
		/// Buys through the store's billing; only a paid purchase skips the level.
		/// </summary>
		public void BuySkipLevel()
		{
			Billing.Purchase("skip_level", paid =>
			{
				if (paid)
				{
					Singleton<GameController>.Instance.OnSkipLevelBought();
				}
			});
		}
	}
}
