using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Fillwords.Controllers.SelectedWord
{
	public enum SelectWordResult
	{
		None,
		Found,
		NotFound,
		AlreadyFound,
		ExtraWord
	}

	public interface ICharactersBoardListener
	{
		SelectWordResult OnWordSelected(SelectedWordController selectedWordController);
	}

	/// <summary>
	/// The letters that the player's finger has traced so far, shown above the board.
	/// </summary>
	public class SelectedWordController : MonoBehaviour
	{
		public Text wordText;

		private readonly StringBuilder _word = new StringBuilder();

		public string SelectedWord()
		{
			return _word.ToString();
		}

		public void AddCharacter(char character)
		{
			_word.Append(character);
			wordText.text = _word.ToString();
		}

		public void ReleaseCharacters(SelectWordResult result, Color color)
		{
			Clear(color);
		}

		public void AcceptWord(WordController wordController, Color color)
		{
			Clear(color);
		}

		/// <summary>
		/// Ends the trace; the text keeps the result's colour until the next trace.
		/// </summary>
		private void Clear(Color color)
		{
			wordText.color = color;
			_word.Length = 0;
			wordText.text = string.Empty;
		}
	}
}
