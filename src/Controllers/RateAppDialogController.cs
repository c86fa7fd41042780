using Fillword.Utils;
using UnityEngine;

namespace Fillwords.Controllers
{
	/// <summary>
	/// The rate dialog is offered until the player answers it once; rating opens the store page.
	/// </summary>
	public static class RateAppDialogController
	{
		private const string AnsweredKey = "RateAppDialogAnswered";

		public static bool IsDialogAvailable()
		{
			return PlayerPrefs.GetInt(AnsweredKey) == 0;
		}

		public static void OnAnswered(bool rate)
		{
			PlayerPrefs.SetInt(AnsweredKey, 1);
			if (rate)
			{
				Application.OpenURL(Consts.StoreUrl);
			}
		}
	}
}
