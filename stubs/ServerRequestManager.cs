// Stand-in for the game's server and the connection to it: it keeps the players' scores in memory and
// answers each request from them at once.
using System.Collections.Generic;
using System.Linq;
using Fillwords.Utils;

namespace Fillwords.Models.Server
{
	public class ServerRequestManager : Singleton<ServerRequestManager>
	{
		private const string ThisPlayerId = "this-device";

		private readonly Dictionary<string, int> _scores = new Dictionary<string, int>();

		public void SendRequest(SetScoreRequest request)
		{
			_scores[ThisPlayerId] = request.Score;
		}

		public void SendRequest(ScoreCountRequest request)
		{
			request.OnSuccess(_scores.Values.Count(score => score >= request.Score));
		}
	}
}
