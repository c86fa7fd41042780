// Stand-in for the DOTween library: tweens and callbacks that run over the time of the engine's frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public class Tween
	{
		internal float delay;
		internal float duration;
		private float _elapsed;
		internal TweenCallback onStart;
		internal TweenCallback onUpdate;
		private TweenCallback _onComplete;

		internal Tween(float duration)
		{
			this.duration = duration;
			DOTween.Runner.tweens.Add(this);
		}

		internal float Progress
		{
			get { return duration <= 0 ? 1f : System.Math.Clamp((_elapsed - delay) / duration, 0f, 1f); }
		}

		public Tween OnComplete(TweenCallback action)
		{
			_onComplete = action;
			return this;
		}

		/// <summary>
		/// Moves the tween on by one frame; true once it is complete.
		/// </summary>
		internal bool Advance(float deltaTime)
		{
			bool started = _elapsed >= delay;
			_elapsed += deltaTime;
			if (_elapsed < delay)
			{
				return false;
			}
			if (!started && onStart != null)
			{
				onStart();
			}
			if (onUpdate != null)
			{
				onUpdate();
			}
			if (_elapsed < delay + duration)
			{
				return false;
			}
			if (_onComplete != null)
			{
				_onComplete();
			}
			return true;
		}
	}

	public class Sequence : Tween
	{
		private readonly List<KeyValuePair<float, TweenCallback>> _callbacks = new List<KeyValuePair<float, TweenCallback>>();

		internal Sequence() : base(0)
		{
			onUpdate = RunCallbacks;
		}

		/// <summary>
		/// Unlike DOTween, which nests the tween in the sequence, this stub leaves it running on
		/// its own, only delayed by atPosition from its first frame.
		/// </summary>
		public Sequence Insert(float atPosition, Tween tween)
		{
			tween.delay = atPosition;
			duration = System.Math.Max(duration, atPosition + tween.duration);
			return this;
		}

		public Sequence InsertCallback(float atPosition, TweenCallback callback)
		{
			_callbacks.Add(new KeyValuePair<float, TweenCallback>(atPosition, callback));
			duration = System.Math.Max(duration, atPosition);
			return this;
		}

		private void RunCallbacks()
		{
			foreach (KeyValuePair<float, TweenCallback> callback in _callbacks.Where(c => c.Key <= Progress * duration).ToList())
			{
				_callbacks.Remove(callback);
				callback.Value();
			}
		}
	}

	/// <summary>
	/// The object that the library adds to the scene to drive its tweens from the frames.
	/// </summary>
	public class DOTweenComponent : MonoBehaviour
	{
		internal readonly List<Tween> tweens = new List<Tween>();

		private void Update()
		{
			foreach (Tween tween in tweens.ToList())
			{
				if (tween.Advance(Time.deltaTime))
				{
					tweens.Remove(tween);
				}
			}
		}
	}

	public static class DOTween
	{
		private static DOTweenComponent _runner;

		internal static DOTweenComponent Runner
		{
			// A new scene destroys this object and its pending tweens, while DOTween keeps its
			// object across scene loads.
			get { return _runner != null ? _runner : (_runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>()); }
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		public static int TotalPlayingTweens()
		{
			return Runner.tweens.Count;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
		{
			float startValue = 0;
			Tween tween = new Tween(duration);
			tween.onStart = () => { startValue = target.alpha; };
			// Linear here, while DOTween's default ease is OutQuad.
			tween.onUpdate = () => { target.alpha = startValue + (endValue - startValue) * tween.Progress; };
			return tween;
		}
	}
}

namespace DG.Tweening.Core
{
}

namespace DG.Tweening.Plugins.Options
{
}
