using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Fillwords.Controllers.SelectedWord;
using Fillwords.Models.Board;
using Fillwords.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Fillwords.Controllers
{
	/// <summary>
	/// The board's letters. The engine's event system hands it the player's finger: down on a letter,
	/// over further letters (each letter once), up; on release the listener judges the traced word.
	/// </summary>
	public class CharactersBoardController : MonoBehaviour
	{
		public Text charactersText;
		public Graphic pathDrawer;
		public SelectedWordController selectedWordController;
		public TutorialCursorView tutorialCursorView;

		private readonly List<char> _characters = new List<char>();
		private readonly List<int> _tracedCharacters = new List<int>();

		public ICharactersBoardListener CharactersBoardListener { get; set; }

		public bool IsInteractable { get; private set; }

		public void Setup(string characters, Action onComplete)
		{
			_characters.Clear();
			_characters.AddRange(characters.ToUpper());
			_tracedCharacters.Clear();
			charactersText.text = string.Join(" ", _characters);
			IsInteractable = true;
			onComplete();
		}

		/// <summary>
		/// Shows the tutorial cursor over the letters of that word in order; a null word hides it.
		/// </summary>
		public void ShowTutorial(WordInfo word)
		{
			tutorialCursorView.gameObject.SetActive(word != null);
			if (word != null)
			{
				tutorialCursorView.GetComponent<Text>().text = string.Join(" > ", word.Word.ToUpper().ToCharArray());
			}
		}

		public void HideTutorial()
		{
			tutorialCursorView.gameObject.SetActive(false);
		}

		/// <summary>
		/// Puts the same letters in a new random order, once the letters have faded out.
		/// </summary>
		public void ShuffleCharacters(Action onComplete)
		{
			IsInteractable = false;
			DOTween.Sequence().InsertCallback(0.3f, () =>
			{
				List<char> previous = _characters.ToList();
				while (_characters.SequenceEqual(previous) && _characters.Distinct().Count() > 1)
				{
					for (int i = _characters.Count - 1; i > 0; --i)
					{
						int j = UnityEngine.Random.Range(0, i + 1);
						char character = _characters[i];
						_characters[i] = _characters[j];
						_characters[j] = character;
					}
				}
				charactersText.text = string.Join(" ", _characters);
				IsInteractable = true;
				onComplete();
			});
		}

		public void OnCharacterPointerDown(int index)
		{
			if (IsInteractable)
			{
				_tracedCharacters.Clear();
				TraceCharacter(index);
			}
		}

		public void OnCharacterPointerEnter(int index)
		{
			if (_tracedCharacters.Count > 0 && !_tracedCharacters.Contains(index))
			{
				TraceCharacter(index);
			}
		}

		public void OnPointerUp()
		{
			if (_tracedCharacters.Count > 0)
			{
				_tracedCharacters.Clear();
				CharactersBoardListener.OnWordSelected(selectedWordController);
			}
		}

		private void TraceCharacter(int index)
		{
			_tracedCharacters.Add(index);
			selectedWordController.AddCharacter(_characters[index]);
		}
	}
}
