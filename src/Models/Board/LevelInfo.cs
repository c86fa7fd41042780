using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fillwords.Models.Board
{
	public class WordInfo
	{
		public string Word;
		public bool IsGuessed;
		/// <summary>
		/// How many letters from the start the hints have revealed.
		/// </summary>
		public int HintPosition;
	}

	/// <summary>
	/// One level of Resources/Levels.txt, where a line is "pack level letters words extra-words [tutorial]"
	/// with comma-separated words; pack -1 holds the daily levels. FullLevelId is the line's place among
	/// all levels.
	/// </summary>
	public class LevelInfo
	{
		private readonly string[] _extraWords;

		public LevelInfo(int packId, int levelId)
		{
			PackId = packId;
			LevelId = levelId;
			string[] lines = Resources.Load<TextAsset>("Levels").text.Split('\n')
				.Where(line => line.Trim().Length > 0 && !line.StartsWith("#")).ToArray();
			for (FullLevelId = 0; FullLevelId < lines.Length; ++FullLevelId)
			{
				string[] parts = lines[FullLevelId].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (int.Parse(parts[0]) == packId && int.Parse(parts[1]) == levelId)
				{
					Characters = parts[2];
					Words = parts[3].Split(',').Select(word => new WordInfo { Word = word.ToLower() }).ToList();
					_extraWords = parts[4].ToLower().Split(',');
					IsTutorialLevel = parts.Length > 5 && parts[5] == "tutorial";
					return;
				}
			}
			throw new ArgumentException("No level " + levelId + " in pack " + packId);
		}

		public int PackId { get; private set; }
		public int LevelId { get; private set; }
		public int FullLevelId { get; private set; }
		public string Characters { get; private set; }
		public List<WordInfo> Words { get; private set; }
		public bool IsTutorialLevel { get; private set; }

		public bool IsWordInDictionary(string word)
		{
			return _extraWords.Contains(word.ToLower());
		}
	}
}
