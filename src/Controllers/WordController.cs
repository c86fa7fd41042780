using DG.Tweening;
using Fillwords.Models.Board;
using UnityEngine;
using UnityEngine.UI;

namespace Fillwords.Controllers
{
	/// <summary>
	/// One word of the list: its revealed letters and a blank for each hidden one, or the whole word
	/// with a tick once guessed.
	/// </summary>
	public class WordController : MonoBehaviour
	{
		public Text text;

		public WordInfo WordInfo { get; private set; }

		public bool HasHint
		{
			get { return !WordInfo.IsGuessed && WordInfo.HintPosition < WordInfo.Word.Length; }
		}

		public void Setup(WordInfo wordInfo)
		{
			WordInfo = wordInfo;
			UpdateView();
		}

		public void OnGuess()
		{
			WordInfo.IsGuessed = true;
			UpdateView();
		}

		public void ShowHint(int hintPosition)
		{
			WordInfo.HintPosition = hintPosition;
			UpdateView();
		}

		/// <summary>
		/// Marks the word for half a second, when it was traced again.
		/// </summary>
		public void Mark()
		{
			text.text = "> " + text.text + " <";
			DOTween.Sequence().InsertCallback(0.5f, UpdateView);
		}

		private void UpdateView()
		{
			string word = WordInfo.Word.ToUpper();
			text.text = WordInfo.IsGuessed ? word + " ✓" : word.Substring(0, WordInfo.HintPosition) + new string('_', word.Length - WordInfo.HintPosition);
		}
	}
}
