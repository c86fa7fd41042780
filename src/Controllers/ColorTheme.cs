/*
 * Maps each SelectWordResult to a colour by using the enum's integer value as an index, so the
 * array must keep the enum's order; Found (1) picks the green second entry.
 */
using Fillwords.Controllers.SelectedWord;
using Fillwords.Utils;
using UnityEngine;

namespace Fillwords.Controllers
{
	public class ColorTheme : Singleton<ColorTheme>
	{
		/// <summary>
		/// One colour a SelectWordResult, in the enum's order.
		/// </summary>
		public Color[] selectWordResultColors =
		{
			new Color(1f, 1f, 1f), new Color(0.3f, 0.8f, 0.3f), new Color(0.9f, 0.3f, 0.3f),
			new Color(0.9f, 0.8f, 0.2f), new Color(0.3f, 0.6f, 0.9f)
		};

		public Color GetSelectWordResultColor(SelectWordResult result)
		{
			return selectWordResultColors[(int) result];
		}
	}
}
