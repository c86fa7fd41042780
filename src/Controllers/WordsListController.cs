using System.Collections.Generic;
using System.Linq;
using Fillwords.Models.Board;
using UnityEngine;
using UnityEngine.UI;

namespace Fillwords.Controllers
{
	/// <summary>
	/// The level's words under the board, one WordController a word.
	/// </summary>
	public class WordsListController : MonoBehaviour
	{
		private readonly List<WordController> _wordControllers = new List<WordController>();

		public void Setup(List<WordInfo> words)
		{
			foreach (WordController wordController in _wordControllers)
			{
				Destroy(wordController.gameObject);
			}
			_wordControllers.Clear();
			foreach (WordInfo wordInfo in words)
			{
				GameObject wordObject = new GameObject("Word");
				wordObject.transform.SetParent(transform);
				WordController wordController = wordObject.AddComponent<WordController>();
				wordController.text = wordObject.AddComponent<Text>();
				wordController.Setup(wordInfo);
				_wordControllers.Add(wordController);
			}
		}

		/// <summary>
		/// The controller that shows this word, or null when the word is already guessed.
		/// </summary>
		public WordController GetGuessWord(WordInfo wordInfo)
		{
			return _wordControllers.FirstOrDefault(w => w.WordInfo == wordInfo && !wordInfo.IsGuessed);
		}

		public bool IsAllWordsGuessed()
		{
			return _wordControllers.All(w => w.WordInfo.IsGuessed);
		}

		public WordInfo GetFirstUnguessedWord()
		{
			return _wordControllers.Select(w => w.WordInfo).FirstOrDefault(w => !w.IsGuessed);
		}

		public bool HasAvailableHint()
		{
			return _wordControllers.Any(w => w.HasHint);
		}

		/// <summary>
		/// Reveals one more letter of the first word that has a letter left to reveal.
		/// </summary>
		public bool ShowNextHint()
		{
			WordController wordController = _wordControllers.FirstOrDefault(w => w.HasHint);
			if (wordController == null)
			{
				return false;
			}
			wordController.ShowHint(wordController.WordInfo.HintPosition + 1);
			return true;
		}

		public void ShowAllHints()
		{
			foreach (WordController wordController in _wordControllers)
			{
				wordController.ShowHint(wordController.WordInfo.Word.Length);
			}
		}

		public void OnWordAlreadyFound(string word)
		{
			WordController wordController = _wordControllers.FirstOrDefault(w => w.WordInfo.Word == word.ToLower());
			if (wordController != null)
			{
				wordController.Mark();
			}
		}

		/// <summary>
		/// "word;hintPosition;word;hintPosition", every word of the level, as GameController's LoadGameState reads it.
		/// </summary>
		public string GetWordsListState()
		{
			return string.Join(";", _wordControllers.Select(w => w.WordInfo.Word + ";" + w.WordInfo.HintPosition));
		}
	}
}
