using UnityEngine;

namespace Fillwords.Views
{
	/// <summary>
	/// A tutorial hand that points at something on the screen while its object is active.
	/// </summary>
	public class TutorialCursorView : MonoBehaviour
	{
	}
}
