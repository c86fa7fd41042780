/*
 * Checks the word board through text-driven scenes: Play opens a pack and level, Run sends a
 * command and returns the printed screen, and RunFrames lets frames pass so delayed steps land.
 */
using System.Linq;
using Fillwords.Example;
using Fillwords.Models;
using UnityEngine;
using Xunit;
using static Fillwords.Tests.Scenes;

namespace Fillwords.Tests
{
	public class BoardTests
	{
		[Fact]
		public void TracedLevelWordIsShownSavedAndThenAlreadyFound()
		{
			GameScene scene = Play(1, 0);
			Assert.Contains("Word: LAMP ✓", scene.Run("trace lamp"));
			Assert.Equal(scene.game.wordColors[1], scene.board.pathDrawer.color);
			// The first line holds the found words and the second pairs each level word with a
			// number, which a paid skip sets to the word's length.
			Assert.Equal("lamp\nlamp;0;palm;0", PlayerSettings.Instance.GetBoardState(1));

			// A found word traced again is only marked with > <, and the already-found sound
			// plays.
			Assert.Contains("Word: > LAMP ✓ <", scene.Run("trace lamp"));
			Assert.Equal("selectWordAlreadyFoundSound", AudioSource.Played.Last());
		}

		[Fact]
		public void ExtraWordsOpenTheirTutorialOnceAndRepeatedWrongWordsAreWarned()
		{
			GameScene scene = Play(1, 0);
			// MAP is not a level word here, so it counts as an extra word and opens its tutorial,
			// which a second extra word does not open again.
			scene.Run("trace map");
			Assert.Equal(Localized("Tutorial.Game.ExtraWord"), scene.dialogs.messageText.text);
			scene.Run("ok");
			scene.Run("trace pal");
			Assert.False(scene.dialogs.dialogView.activeSelf);

			// Only back-to-back repeats of one wrong word count toward the warning.
			foreach (string word in new[] { "pam", "alm", "pam", "pam" })
			{
				scene.Run("trace " + word);
			}
			// Two back-to-back tries of PAM show the hint cursor with no dialog, and the third
			// opens the no-word message.
			Assert.True(scene.game.hintTutorialCursorView.gameObject.activeSelf);
			Assert.False(scene.dialogs.dialogView.activeSelf);
			scene.Run("trace pam");
			Assert.Equal(string.Format(Localized("Game.NoWord"), "PAM"), scene.dialogs.messageText.text);
		}

		[Fact]
		public void SavedBoardComesBackAndCompletesALevelThatHoldsEveryWord()
		{
			GameScene scene = Play(1, 1);
			scene.Run("trace note");
			scene.Run("hint");
			scene.Run("menu");
			string screen = scene.Run("play");
			Assert.Contains("Word: S____", screen);
			Assert.Contains("Word: NOTE ✓", screen);
			Assert.Contains("> NOTE ✓ <", scene.Run("trace note"));

			// A saved board that holds every word completes pack 0's last level on load, moving
			// the last active pack to 1.
			Play(0, 2, "tea;rate;tear\ntea;0;rate;0;tear;0");
			Assert.Equal(1, PlayerSettings.Instance.LastActivePackId);
		}

		[Fact]
		public void ShuffleReordersTheLettersAndWaitsUntilItIsDone()
		{
			GameScene scene = Play(1, 1);
			string letters = scene.board.charactersText.text;
			AudioSource.Played.Clear();
			scene.game.OnShuffleCharactersClick();
			scene.game.OnShuffleCharactersClick();
			// A click while the shuffle runs only plays the click sound.
			Assert.Equal(new[] { "shuffleSound", "clickSound" }, AudioSource.Played);
			scene.RunFrames();
			Assert.NotEqual(letters, scene.board.charactersText.text);
			Assert.Equal(letters.OrderBy(c => c), scene.board.charactersText.text.OrderBy(c => c));
		}

		[Fact]
		public void TutorialCursorFollowsTheFirstUnguessedWord()
		{
			GameScene scene = Play(0, 1);
			GameObject cursor = scene.board.tutorialCursorView.gameObject;
			scene.Run("ok");
			Assert.Equal("T > O > P", cursor.GetComponent<UnityEngine.UI.Text>().text);
			scene.Run("trace top");
			Assert.Equal("S > T > O > P", cursor.GetComponent<UnityEngine.UI.Text>().text);
			scene.Trace("stop");
			Assert.False(cursor.activeSelf);
		}
	}
}
