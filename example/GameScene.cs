// The engine's part: builds the scene as the engine would load it (objects, their public fields, blank
// placeholders for art and sound), runs frames, and hands typed commands to the handlers that the
// engine's buttons and event system would call. No game rule lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using DG.Tweening;
using Fillwords.Controllers;
using Fillwords.Controllers.Dialogs;
using Fillwords.Controllers.SelectedWord;
using Fillwords.Models;
using Fillwords.Views;
using Fillwords.Views.Game.Quest;
using Fillwords.Views.Hints;
using UnityEngine;
using UnityEngine.UI;

namespace Fillwords.Example
{
	/// <summary>
	/// Holds the built scene's controllers and a table from command words to button handlers, so
	/// typed lines can act as the player's taps and finger.
	/// </summary>
	public class GameScene
	{
		/// <summary>
		/// The root of every screen; Screen prints only this subtree, so the components under the
		/// separate Managers object never appear in the output.
		/// </summary>
		public GameObject canvas;
		public GameController game;
		public RouterController router;
		public DialogsManager dialogs;
		public PurchasesController purchases;
		public CharactersBoardController board;

		/// <summary>
		/// Maps each command word to the objects that stand for its button and the handler to call;
		/// Run calls the handler only while at least one of those objects is active in the
		/// hierarchy.
		/// </summary>
		private readonly Dictionary<string, KeyValuePair<GameObject[], Action>> _buttons = new Dictionary<string, KeyValuePair<GameObject[], Action>>();

		public static GameScene Build()
		{
			Engine.NewScene();
			GameScene scene = new GameScene();
			GameObject managers = new GameObject("Managers");
			// Both roots stay inactive while components are added and their fields filled; in
			// Unity, components on an inactive object do not run Awake or Start until it becomes
			// active, so they only start once every reference is wired.
			managers.SetActive(false);
			GameObject canvas = scene.canvas = new GameObject("Canvas");
			canvas.SetActive(false);

			PacksInfo packsInfo = Add<PacksInfo>(managers);
			// Two packs of three and two levels; the icon and colour arrays below are two long to
			// match.
			packsInfo.packLevelsCount = new[] { 3, 2 };
			packsInfo.dailyLevelsCount = 2;
			packsInfo.packIconSprites = new[] { new Sprite(), new Sprite() };
			packsInfo.packColors = new[] { new Color(0.9f, 0.5f, 0.2f), new Color(0.2f, 0.5f, 0.9f) };
			SoundController sound = Add<SoundController>(managers);
			sound.audioSource = Add<AudioSource>(managers);
			// GetFields with no flags returns the public fields, so every public AudioClip field
			// of SoundController gets a blank clip named after that field, and its Play methods
			// always have a clip to hand.
			foreach (FieldInfo field in typeof(SoundController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			{
				field.SetValue(sound, new AudioClip { name = field.Name });
			}

			GameObject mainMenu = Node("MainMenu", canvas);
			GameObject selectPack = Node("SelectPack", canvas);
			GameObject gameView = Node("Game", canvas);
			scene.router = Add<RouterController>(managers);
			scene.router.mainMenuView = mainMenu;
			scene.router.selectPackView = selectPack;
			scene.router.gameView = gameView;

			// GameController sits on the game screen's own object, so it is active only while the
			// router shows that screen.
			GameController game = scene.game = Add<GameController>(gameView);
			game.headerView = Add<CanvasGroup>(Node("Header", gameView));
			GameObject menuButton = Node("Menu", game.headerView.gameObject);
			game.statisticText = Label("Statistic", game.headerView.gameObject);
			game.questProgressView = Add<QuestProgressView>(Node("Quest", game.headerView.gameObject));
			game.questProgressView.energyText = Add<Text>(game.questProgressView.gameObject);
			game.bonusHintsButtonView = Add<BonusHintsButtonView>(Node("BonusHints", game.headerView.gameObject));
			game.bonusHintsButtonView.remainWordsText = Add<Text>(game.bonusHintsButtonView.gameObject);

			game.boardView = Add<CanvasGroup>(Node("Board", gameView));
			CharactersBoardController board = scene.board = game.charactersBoardController = Add<CharactersBoardController>(Node("Letters", game.boardView.gameObject));
			board.charactersText = Add<Text>(board.gameObject);
			board.pathDrawer = Add<Image>(Node("Path", game.boardView.gameObject));
			board.selectedWordController = Add<SelectedWordController>(Node("Traced", game.boardView.gameObject));
			board.selectedWordController.wordText = Add<Text>(board.selectedWordController.gameObject);
			// Starts hidden; CharactersBoardController.ShowTutorial switches it on for a tutorial
			// word.
			board.tutorialCursorView = Add<TutorialCursorView>(Node("TutorialCursor", game.boardView.gameObject, false));
			// ShowTutorial fetches this Text with GetComponent and writes the word's letters into
			// it.
			Add<Text>(board.tutorialCursorView.gameObject);
			game.wordsListController = Add<WordsListController>(Node("Words", game.boardView.gameObject));
			game.wordColors = new[] { new Color(0.9f, 0.5f, 0.2f), new Color(0.3f, 0.7f, 0.3f), new Color(0.3f, 0.5f, 0.9f) };

			game.hintButtonView = Add<HintButtonView>(Node("Hint", gameView));
			game.hintButtonView.hintsAmountText = Add<Text>(game.hintButtonView.gameObject);
			game.hintTutorialCursorView = Add<TutorialCursorView>(Node("HintTutorialCursor", gameView, false));
			// Starts hidden, so "adhint" reports that it is not on the screen until something
			// activates this object.
			game.RewardedHintCanvasGroup = Add<CanvasGroup>(Node("RewardedHint", gameView, false));
			GameObject skipButton = Node("SkipLevel", gameView);
			GameObject shuffleButton = Node("Shuffle", gameView);
			GameObject askButton = Node("AskFriends", gameView);

			game.gameProgressController = Add<GameProgressController>(gameView);
			game.gameProgressController.levelCompleteView = Add<CanvasGroup>(Node("LevelComplete", gameView, false));
			game.gameProgressController.titleText = Label("Title", game.gameProgressController.levelCompleteView.gameObject);
			game.gameProgressController.packTitleText = Label("Pack", game.gameProgressController.levelCompleteView.gameObject);

			scene.purchases = Add<PurchasesController>(managers);
			scene.purchases.storeView = Node("Store", canvas, false);
			// The HintButtonView and its count label are siblings under the hidden store;
			// UpdateAllHintsAmountText also searches inactive objects, so this count stays current
			// while the store is closed.
			Add<HintButtonView>(Node("Hints", scene.purchases.storeView)).hintsAmountText = Label("Hints", scene.purchases.storeView);
			GameObject closeStoreButton = Node("Close", scene.purchases.storeView);

			DialogsManager dialogs = scene.dialogs = Add<DialogsManager>(managers);
			dialogs.dialogView = Node("Dialog", canvas, false);
			dialogs.titleText = Label("Title", dialogs.dialogView);
			dialogs.messageText = Label("Message", dialogs.dialogView);
			dialogs.acceptButtonText = Label("Accept", dialogs.dialogView);
			dialogs.cancelButtonText = Label("Cancel", dialogs.dialogView);

			// One command, two objects: "play" works from the main menu and from the pack
			// selection, because either one being active is enough.
			scene.AddButton("play", scene.router.OnPlayClick, Node("Play", mainMenu), Node("Play", selectPack));
			scene.AddButton("daily", scene.router.OnDailyLevelClick, Node("DailyLevel", mainMenu));
			scene.AddButton("menu", game.OnMainMenuClick, menuButton);
			scene.AddButton("hint", game.OnHintClick, game.hintButtonView.gameObject);
			scene.AddButton("adhint", game.OnRewardedHintClick, game.RewardedHintCanvasGroup.gameObject);
			scene.AddButton("skip", game.OnSkipLevelClick, skipButton);
			scene.AddButton("bonus", game.OnBonusHintsInfoClick, game.bonusHintsButtonView.gameObject);
			scene.AddButton("shuffle", game.OnShuffleCharactersClick, shuffleButton);
			scene.AddButton("ask", game.OnAskFriendsClick, askButton);
			// The dialog buttons are the label objects themselves; Show hides the cancel label
			// when a dialog has no cancel text, so "cancel" then reports that it is not on the
			// screen.
			scene.AddButton("ok", dialogs.OnAcceptClick, dialogs.acceptButtonText.gameObject);
			scene.AddButton("cancel", dialogs.OnCancelClick, dialogs.cancelButtonText.gameObject);
			scene.AddButton("close", scene.purchases.OnCloseStoreClick, closeStoreButton);

			// Managers are switched on before the canvas, and at least one frame runs before Build
			// returns, so frame-driven code has run once before the first Screen is printed.
			managers.SetActive(true);
			canvas.SetActive(true);
			scene.RunFrames();
			return scene;
		}

		/// <summary>
		/// Hands one typed command to its handler, then runs frames until the tweens end; returns each
		/// new state of the screen along the way.
		/// </summary>
		public string Run(string line)
		{
			StringBuilder output = new StringBuilder();
			// A count of 2 keeps the command as the first word and everything after it as one
			// argument: "trace cat" gives the words "trace" and "cat". A blank line gives an empty
			// array, an empty command and the help line.
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string command = words.Length > 0 ? words[0].ToLower() : string.Empty;
			KeyValuePair<GameObject[], Action> button;
			// "trace" with no word fails this test and is not a key in the button table, so it
			// ends in the help line.
			if (command == "trace" && words.Length > 1)
			{
				output.Append(Trace(words[1]));
			}
			else if (_buttons.TryGetValue(command, out button))
			{
				if (button.Key.Any(b => b.activeInHierarchy))
				{
					button.Value();
				}
				else
				{
					output.AppendLine("(" + command + " is not on the screen)");
				}
			}
			else
			{
				output.AppendLine("Commands: trace WORD, " + string.Join(", ", _buttons.Keys));
			}
			// Starts null so the first frame's screen is always written; after that a screen is
			// written only when its text differs from the last one written, so frames of a fade
			// that print the same text appear once.
			string shown = null;
			RunFrames(() =>
			{
				string screen = Screen();
				if (screen != shown)
				{
					output.Append(shown = screen);
				}
			});
			return output.ToString();
		}

		public void RunFrames(Action afterFrame = null)
		{
			// Frame 0 always runs, even with no tween playing; after that the loop continues only
			// while DOTween reports playing tweens. The 1000-frame cap stops the loop if a tween
			// never ends.
			for (int frame = 0; frame == 0 || (DOTween.TotalPlayingTweens() > 0 && frame < 1000); ++frame)
			{
				Engine.RunFrame(0.1f);
				if (afterFrame != null)
				{
					afterFrame();
				}
			}
		}

		/// <summary>
		/// What the screen shows: each active object, indented under its parent, with its text.
		/// </summary>
		public string Screen()
		{
			// The dashes separate one printed screen from the next in the output.
			StringBuilder screen = new StringBuilder("----\n");
			Print(canvas.transform, string.Empty, screen);
			return screen.ToString();
		}

		/// <summary>
		/// The player's finger: down on the first letter of the board that matches, over the next ones, up.
		/// </summary>
		public string Trace(string word)
		{
			if (!board.gameObject.activeInHierarchy)
			{
				return "(the board is not on the screen)\n";
			}
			// Setup and ShuffleCharacters write the letters joined by single spaces, so each entry
			// here is one letter and its index matches the board's own index for that letter.
			List<string> letters = board.charactersText.text.Split(' ').ToList();
			List<int> traced = new List<int>();
			foreach (char character in word.ToUpper())
			{
				// Takes the lowest index holding this letter that the word has not used yet; with
				// the board "A B A" the word "AA" resolves to 0, then 2. The whole word is
				// resolved before any event is sent, so a missing letter leaves the board
				// untouched.
				int index = Enumerable.Range(0, letters.Count).FirstOrDefault(i => letters[i] == character.ToString() && !traced.Contains(i), -1);
				if (index < 0)
				{
					return "(no free letter " + character + " on the board)\n";
				}
				traced.Add(index);
			}
			// The order follows a finger: OnCharacterPointerEnter ignores letters until a
			// pointer-down has started a trace, and only OnPointerUp hands the traced word to the
			// listener.
			board.OnCharacterPointerDown(traced[0]);
			foreach (int index in traced.Skip(1))
			{
				board.OnCharacterPointerEnter(index);
			}
			board.OnPointerUp();
			return string.Empty;
		}

		private void AddButton(string command, Action onClick, params GameObject[] buttons)
		{
			// A command registered twice keeps only the last handler and objects.
			_buttons[command] = new KeyValuePair<GameObject[], Action>(buttons, onClick);
		}

		private static void Print(Transform transform, string indent, StringBuilder screen)
		{
			// Returning at an inactive object also drops its whole subtree, so the output matches
			// what activeInHierarchy would show.
			if (!transform.gameObject.activeSelf)
			{
				return;
			}
			Text text = transform.GetComponent<Text>();
			// Each level adds two spaces, so a Text under Canvas, Game and Header is printed with
			// six spaces before it, as "Statistic: text".
			screen.Append(indent).Append(transform.gameObject.name).AppendLine(text != null ? ": " + text.text : string.Empty);
			for (int i = 0; i < transform.childCount; ++i)
			{
				Print(transform.GetChild(i), indent + "  ", screen);
			}
		}

		private static GameObject Node(string name, GameObject parent, bool active = true)
		{
			GameObject node = new GameObject(name);
			// The active state is set before parenting; a new GameObject is active unless this
			// turns it off.
			node.SetActive(active);
			node.transform.SetParent(parent.transform);
			return node;
		}

		private static T Add<T>(GameObject gameObject) where T : Component, new()
		{
			return gameObject.AddComponent<T>();
		}

		private static Text Label(string name, GameObject parent)
		{
			// A child object carrying a Text, which Print shows as "name: text".
			return Add<Text>(Node(name, parent));
		}
	}
}
