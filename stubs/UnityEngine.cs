// Stand-in for the Unity engine: only the members that the game calls, with the engine's order of
// Awake, OnEnable, Start, Update and OnDisable. Engine.RunFrame is the engine's frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// As in the engine, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Takes effect at once and calls neither OnDisable nor OnDestroy, while the engine waits
		/// for the end of the frame and sends those messages.
		/// </summary>
		public static void Destroy(GameObject gameObject)
		{
			Transform parent = gameObject.transform.parent;
			if (parent != null)
			{
				parent.children.Remove(gameObject.transform);
			}
			gameObject.MarkDestroyed();
		}

		/// <summary>
		/// Searches scripts only, so transforms and other non-script objects are never found,
		/// unlike in the engine.
		/// </summary>
		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
		{
			return MonoBehaviour.All.OfType<T>().Where(b => includeInactive || (b as MonoBehaviour).gameObject.activeInHierarchy).ToArray();
		}

		public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
		{
			return FindObjectsOfType<T>(includeInactive).FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> All = new List<GameObject>();
		private readonly List<Component> _components = new List<Component>();
		private bool _active = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			All.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf
		{
			get { return _active; }
		}

		public bool activeInHierarchy
		{
			get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			_active = value;
			HierarchyChanged(wasActive);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			_components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				MonoBehaviour.All.Add(behaviour);
				if (activeInHierarchy)
				{
					behaviour.Enable(true);
				}
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return _components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Sends OnEnable (after a first Awake) or OnDisable down the hierarchy when activeInHierarchy changed.
		/// </summary>
		internal void HierarchyChanged(bool wasActive)
		{
			if (wasActive == activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in _components.OfType<MonoBehaviour>().ToList())
			{
				behaviour.Enable(!wasActive);
			}
			foreach (Transform child in transform.children.ToList())
			{
				if (child.gameObject._active)
				{
					child.gameObject.HierarchyChanged(wasActive);
				}
			}
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			All.Remove(this);
			foreach (Component component in _components)
			{
				component.destroyed = true;
				MonoBehaviour.All.Remove(component as MonoBehaviour);
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.MarkDestroyed();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 position;

		public Transform parent { get; private set; }

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform newParent)
		{
			bool wasActive = gameObject.activeInHierarchy;
			if (parent != null)
			{
				parent.children.Remove(this);
			}
			parent = newParent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
			gameObject.HierarchyChanged(wasActive);
		}
	}

	public class MonoBehaviour : Component
	{
		internal static readonly List<MonoBehaviour> All = new List<MonoBehaviour>();
		private bool _awoken;
		internal bool started;

		internal void Enable(bool enable)
		{
			if (enable && !_awoken)
			{
				_awoken = true;
				Send("Awake");
			}
			Send(enable ? "OnEnable" : "OnDisable");
		}

		/// <summary>
		/// Calls the script's message method, public or private, as the engine does.
		/// </summary>
		internal void Send(string message)
		{
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				method.Invoke(this, null);
			}
		}
	}

	/// <summary>
	/// The engine's player loop: a new scene drops every object, a frame starts new scripts and updates active ones.
	/// </summary>
	public static class Engine
	{
		/// <summary>
		/// Destroys every object without exception, while the engine keeps those marked
		/// DontDestroyOnLoad, which this stub lacks.
		/// </summary>
		public static void NewScene()
		{
			foreach (GameObject gameObject in GameObject.All.ToList())
			{
				Object.Destroy(gameObject);
			}
		}

		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			foreach (MonoBehaviour behaviour in MonoBehaviour.All.Where(b => b.gameObject.activeInHierarchy && !b.started).ToList())
			{
				behaviour.started = true;
				behaviour.Send("Start");
			}
			foreach (MonoBehaviour behaviour in MonoBehaviour.All.Where(b => b.started && b.gameObject.activeInHierarchy).ToList())
			{
				if (!behaviour.destroyed)
				{
					behaviour.Send("Update");
				}
			}
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Sprite : Object
	{
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	/// <summary>
	/// Loads the files under Resources/ that the build copies beside the program; text files end in .txt.
	/// </summary>
	public static class Resources
	{
		/// <summary>
		/// Reads only .txt files, from disk on each call, so any type but TextAsset comes back
		/// null, while the engine loads every kind of asset and other text extensions.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
		}
	}

	public class CanvasGroup : MonoBehaviour
	{
		public float alpha = 1f;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : MonoBehaviour
	{
		/// <summary>
		/// The names of the clips played, in order: what a listener would hear.
		/// </summary>
		public static readonly List<string> Played = new List<string>();

		public void PlayOneShot(AudioClip clip)
		{
			Played.Add(clip.name);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Random
	{
		private static readonly System.Random Generator = new System.Random();

		/// <summary>
		/// The upper bound is excluded, as in the engine's int overload.
		/// </summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			return Generator.Next(minInclusive, maxExclusive);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("ERROR: " + message);
		}
	}

	public static class Application
	{
		/// <summary>
		/// Only logs, while the engine opens the address on the device.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("Open URL: " + url);
		}
	}

	/// <summary>
	/// The engine's PlayerPrefs: a store of ints and strings, kept in memory for this process.
	/// </summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return Values.TryGetValue(key, out value) ? (int) value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return Values.TryGetValue(key, out value) ? (string) value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}
	}

	/// <summary>
	/// Stand-in for the sign-in and leaderboard service: it records what was reported and answers success.
	/// </summary>
	public static class Social
	{
		public static readonly Dictionary<string, long> ReportedScores = new Dictionary<string, long>();
		public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			ReportedScores[board] = score;
			callback(true);
		}

		public static void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			ReportedProgress[achievementId] = progress;
			callback(true);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = new Color(1f, 1f, 1f);
	}

	public class Image : Graphic
	{
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}
}
