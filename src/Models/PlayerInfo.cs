/*
 * Player record that round-trips through a space-separated "id score isBot speed" string. The
 * string constructor parses that format and Description builds it. On a parse failure the id is
 * set to null and an error is logged.
 */
using System;
using System.Text;
using UnityEngine;

namespace Fillwords.Models
{
	public class PlayerInfo
	{
		private const char Delimeter = ' ';

		public string id;
		public int score;
		public bool isBot;
		public int speed = 100;

		public PlayerInfo()
		{ }

		public PlayerInfo(string description)
		{
			try
			{
				string[] items = description.Split(Delimeter);
				id = items[0];
				score = int.Parse(items[1]);
				isBot = Boolean.Parse(items[2]);
				speed = int.Parse(items[3]);
			}
			catch (Exception e)
			{
				// Fields parsed before the failure keep their values; a null id is the only sign
				// the record is invalid.
				id = null;
				Debug.LogError("Failed to parse PlayerInfo: " + description + ". Exception: " + e);
			}
		}

		public PlayerInfo(string id, int score, bool isBot, int speed = 100)
		{
			this.id = id;
			this.score = score;
			this.isBot = isBot;
			this.speed = speed;
		}

		public string Description()
		{
			// The bool is written as "True" or "False", which Boolean.Parse reads back.
			return new StringBuilder().Append(id).Append(Delimeter).Append(score).Append(Delimeter).Append(isBot).Append(Delimeter).Append(speed).ToString();
		}
	}
}
