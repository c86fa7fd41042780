namespace Fillwords.Utils
{
	public static class GPGSIds
	{
		/// <summary>
		/// One achievement a pack, for finishing it; placeholders until the leaderboard service's ids are set.
		/// </summary>
		public static readonly string[] Achievements = { "YOUR_ACHIEVEMENT_ID_PACK_0", "YOUR_ACHIEVEMENT_ID_PACK_1" };
	}
}
