using Fillwords.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Fillwords.Views.Hints
{
	/// <summary>
	/// The extra words still needed for the next bonus hints.
	/// </summary>
	public class BonusHintsButtonView : MonoBehaviour
	{
		public Text remainWordsText;

		public void UpdateView(bool animated)
		{
			remainWordsText.text = PlayerSettings.Instance.BonusHintsRemainWordsAmount.ToString();
		}
	}
}
