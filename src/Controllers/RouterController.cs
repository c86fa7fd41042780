/*
 * Switches between three screen objects by activating the chosen one and deactivating the other
 * two. Starting a game plays the click sound, shows the game screen and only then asks
 * GameController to start a normal or a daily level.
 */
using Fillwords.Utils;
using UnityEngine;

namespace Fillwords.Controllers
{
	/// <summary>
	/// Shows one screen at a time: the main menu, the pack selection or the game.
	/// </summary>
	public class RouterController : Singleton<RouterController>
	{
		public GameObject mainMenuView;
		public GameObject selectPackView;
		public GameObject gameView;

		private void Start()
		{
			ShowMainMenuView();
		}

		public void ShowMainMenuView()
		{
			Show(mainMenuView);
		}

		public void ShowSelectPackView()
		{
			Show(selectPackView);
		}

		public void OnPlayClick()
		{
			StartGame(false);
		}

		public void OnDailyLevelClick()
		{
			StartGame(true);
		}

		private void StartGame(bool dailyLevel)
		{
			Singleton<SoundController>.Instance.PlayClickSound();
			Show(gameView);
			Singleton<GameController>.Instance.StartGame(dailyLevel);
		}

		private void Show(GameObject view)
		{
			foreach (GameObject screen in new[] { mainMenuView, selectPackView, gameView })
			{
				// Each screen is compared with the target, so a view that is not one of the three
				// leaves all three inactive.
				screen.SetActive(screen == view);
			}
		}
	}
}
