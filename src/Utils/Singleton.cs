using UnityEngine;

namespace Fillwords.Utils
{
	/// <summary>
	/// The scene's one object of type T, found among active and inactive objects, or made when the
	/// scene has none. A new scene destroys the old object, so the next call finds the new scene's.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>(true) ?? new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return _instance;
			}
		}
	}
}
