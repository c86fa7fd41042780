// Stand-in for the store's billing: every purchase answers unpaid. Only a test's own call may set
// AnswerPaid; nothing in the game or the start sets it.
using System;
using UnityEngine;

namespace Fillwords.Controllers
{
	public static class Billing
	{
		public static bool AnswerPaid;

		public static void Purchase(string productId, Action<bool> onResult)
		{
			Debug.Log("Billing: " + productId + (AnswerPaid ? " paid" : " not paid"));
			onResult(AnswerPaid);
		}
	}
}
