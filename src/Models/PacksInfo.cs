using Fillwords.Utils;
using Fillwords.Utils.Localization;
using UnityEngine;

namespace Fillwords.Models
{
	/// <summary>
	/// Unity singleton holding per-pack level counts, icons and colours. It maps a flat score,
	/// counted across all packs in order, to a (pack, level within pack) pair and back.
	/// </summary>
	public class PacksInfo : Singleton<PacksInfo>
	{
		public int[] packLevelsCount;
		public Sprite[] packIconSprites;
		public Color[] packColors;

		public int dailyLevelsCount;

		/// <summary>
		/// -1 marks the total as not yet computed; once computed, it is not refreshed if
		/// packLevelsCount changes.
		/// </summary>
		private int _totalScore = -1;

		public int PacksCount
		{
			get { return packLevelsCount.Length; }
		}

		public string PackTitle(int packId)
		{
			return LocalizedStringHelper.Instance.LocalizedString("Pack" + packId + ".Title", string.Empty);
		}

		public int TotalScore()
		{
			if (_totalScore >= 0)
			{
				return _totalScore;
			}
			_totalScore = 0;
			for (int pack = 0; pack < packLevelsCount.Length; ++pack)
			{ 
				_totalScore += packLevelsCount[pack];
			}
			return _totalScore;
		}

		public IntVector2 ScoreToLevelInfo(int score)
		{
			// With counts [10, 20], a score of 15 skips pack 0 (y becomes 5) and stops in pack 1,
			// giving (1, 5).
			IntVector2 result = new IntVector2(-1, score);
			for (int pack = 0; pack < packLevelsCount.Length; ++pack)
			{
				if (packLevelsCount[pack] > result.y)
				{
					result.x = pack;
					break;
				}
				result.y -= packLevelsCount[pack];
			}
			// A score at or beyond the total leaves x at -1, with y holding the excess.
			return result;
		}

		public int LevelInfoToScore(IntVector2 levelInfo)
		{
			// Inverse of ScoreToLevelInfo: (1, 5) with counts [10, 20] gives 5 + 10 = 15.
			int score = levelInfo.y;
			for (int pack = 0; pack < levelInfo.x; ++pack)
			{
				score += packLevelsCount[pack];
			}
			return score;
		}
	}
}
