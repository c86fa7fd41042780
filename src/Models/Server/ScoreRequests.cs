using System;

namespace Fillwords.Models.Server
{
	/// <summary>
	/// Sends this player's current score to the server.
	/// </summary>
	public class SetScoreRequest
	{
		public readonly int Score = PlayerSettings.Instance.CurrentScore();
	}

	/// <summary>
	/// Asks the server how many players have a score of at least Score.
	/// </summary>
	public class ScoreCountRequest
	{
		public readonly int Score;
		public readonly Action<int> OnSuccess;
		public readonly Action OnFail;

		public ScoreCountRequest(int score, Action<int> onSuccess, Action onFail)
		{
			Score = score;
			OnSuccess = onSuccess;
			OnFail = onFail;
		}
	}
}
