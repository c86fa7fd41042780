// Stand-in for the device's share sheet and the VK wall post: it logs what it was asked to share,
// keeps it, and answers that it was sent.
using System.Collections.Generic;
using UnityEngine;

namespace Fillwords.Utils.Share
{
	public static class DeviceShare
	{
		public static readonly List<string> Sent = new List<string>();

		public static bool Share(string text)
		{
			return Send("Share: " + text);
		}

		public static bool PostToVkWall(string text)
		{
			return Send("VK wall: " + text);
		}

		private static bool Send(string what)
		{
			Debug.Log(what);
			Sent.Add(what);
			return true;
		}
	}
}
