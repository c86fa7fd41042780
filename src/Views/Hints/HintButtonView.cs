/*
 * Shows the saved hint count; the text changes only when UpdateState is called.
 */
using Fillwords.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Fillwords.Views.Hints
{
	public class HintButtonView : MonoBehaviour
	{
		public Text hintsAmountText;

		public void UpdateState()
		{
			hintsAmountText.text = PlayerSettings.Instance.HintsAmount.ToString();
		}
	}
}
