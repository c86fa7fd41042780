using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Fillwords.Views.Game.Quest
{
	/// <summary>
	/// The quest bar: energy from guessed and extra words flies to it and raises its count.
	/// </summary>
	public class QuestProgressView : MonoBehaviour
	{
		public enum EnergySource
		{
			GuessedWord,
			ExtraWord
		}

		public Text energyText;

		private int _energy;

		public void CollectEnergy(EnergySource source, Vector3 from, Action onComplete, float delay = 0)
		{
			DOTween.Sequence().InsertCallback(delay + 0.5f, () =>
			{
				energyText.text = (++_energy).ToString();
				if (onComplete != null)
				{
					onComplete();
				}
			});
		}
	}
}
