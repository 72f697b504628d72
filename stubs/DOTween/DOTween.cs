// Stands in for DOTween (DG.Tweening, DG.Tweening.Core), the tweening library.
// A plain stand-in written from the game's calls: tweens run on the engine's frames in scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<T>();
	public delegate void DOSetter<T>(T value);
}

namespace DG.Tweening
{
	using DG.Tweening.Core;

	public delegate void TweenCallback();

	/// <summary>
	/// Only these two eases exist, unlike the library's Ease enum, which has many more.
	/// </summary>
	public enum Ease { OutQuad, InExpo }

	/// <summary>Base of every tween. Loops restart from the start values captured on the first start.</summary>
	public abstract class Tween
	{
		internal float duration;
		internal Ease ease = Ease.OutQuad;
		internal int loops = 1;
		internal TweenCallback onComplete;
		internal UnityEngine.Object target;
		internal bool hasTarget;
		internal Sequence owner;
		internal bool started, killed, playing = true;
		float elapsed;
		int completedLoops;

		internal void EnsureStarted()
		{
			if (started) return;
			started = true;
			Startup();
		}

		internal virtual bool TargetGone() { return hasTarget && target == null; }
		protected virtual void Startup() { }
		internal virtual void RestartLoop() { }
		internal abstract void Render(float position);

		// Advances a free-running tween; false once it is finished or killed.
		internal bool Step(float dt)
		{
			if (killed || owner != null) return false;
			if (TargetGone()) { killed = true; return false; }
			if (!playing) return true;
			EnsureStarted();
			elapsed += dt;
			int guard = 0;
			while (elapsed >= duration)
			{
				Render(duration);
				if (killed) return false;
				completedLoops++;
				if (loops >= 0 && completedLoops >= loops)
				{
					killed = true;
					if (onComplete != null) onComplete();
					return false;
				}
				elapsed -= duration;
				RestartLoop();
				if (duration <= 0f || ++guard > 1000) { elapsed = 0f; return true; }
			}
			Render(elapsed);
			return true;
		}
	}

	/// <summary>A tween of one value from a getter to an end value.</summary>
	public abstract class Tweener : Tween { }

	internal sealed class ValueTweener<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly T endValue;
		T startValue;

		internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = Math.Max(0f, duration);
			this.lerp = lerp;
		}

		protected override void Startup() { startValue = getter(); }

		internal override void Render(float position)
		{
			float t = duration > 0f ? position / duration : 1f;
			setter(lerp(startValue, endValue, EaseCurve.Evaluate(ease, t)));
		}
	}

	/// <summary>Tweens and callbacks laid out on one timeline. Its own ease is not applied.</summary>
	public sealed class Sequence : Tween
	{
		sealed class Entry
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
		}

		readonly List<Entry> entries = new List<Entry>();
		float last = -1f;

		public Sequence Append(Tween t) { Add(duration, t, null); duration += t.duration; return this; }

		public Sequence AppendCallback(TweenCallback callback) { Add(duration, null, callback); return this; }

		public Sequence InsertCallback(float atPosition, TweenCallback callback)
		{
			Add(atPosition, null, callback);
			duration = Math.Max(duration, atPosition);
			return this;
		}

		void Add(float at, Tween t, TweenCallback callback)
		{
			// A nested tween stops running on its own.
			if (t != null) t.owner = this;
			int i = entries.Count;
			while (i > 0 && entries[i - 1].at > at) i--;
			entries.Insert(i, new Entry { at = at, tween = t, callback = callback });
		}

		internal override bool TargetGone()
		{
			foreach (Entry e in entries)
			{
				if (e.tween != null && e.tween.TargetGone()) return true;
			}
			return false;
		}

		internal override void RestartLoop()
		{
			last = -1f;
			foreach (Entry e in entries)
			{
				if (e.tween != null) e.tween.RestartLoop();
			}
		}

		internal override void Render(float position)
		{
			float prev = last;
			last = position;
			for (int i = 0; i < entries.Count; i++)
			{
				Entry e = entries[i];
				if (e.at > position) break;
				if (e.callback != null)
				{
					if (e.at > prev) e.callback();
					continue;
				}
				Tween t = e.tween;
				float end = e.at + t.duration;
				if (prev >= end || t.killed) continue;
				t.EnsureStarted();
				t.Render(Math.Min(position - e.at, t.duration));
				if (position >= end && t.onComplete != null) t.onComplete();
			}
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenRunner runner;
		static bool hadRunner;

		/// <summary>
		/// Takes no settings and returns nothing, unlike the library's Init, which returns an
		/// object for further setup.
		/// </summary>
		public static void Init() { EnsureRunner(); }

		public static Sequence Sequence() { return Add(new Sequence()); }

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, LerpVector3));
		}

		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return Add(new ValueTweener<float>(() => startValue, setter, endValue, duration, LerpFloat));
		}

		static float LerpFloat(float a, float b, float t) { return a + (b - a) * t; }

		static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		internal static T Add<T>(T t) where T : Tween
		{
			EnsureRunner();
			tweens.Add(t);
			return t;
		}

		static void EnsureRunner()
		{
			// Unity-style null: true once the runner was destroyed (e.g. by a scene reset).
			if (runner != null) return;
			if (hadRunner) tweens.Clear();
			GameObject go = new GameObject("[DOTween]");
			go.hideFlags = HideFlags.HideInHierarchy;
			runner = go.AddComponent<DOTweenRunner>();
			hadRunner = true;
		}

		internal static void Update(float dt)
		{
			foreach (Tween t in tweens.ToArray())
			{
				bool alive;
				try
				{
					alive = t.Step(dt);
				}
				catch (Exception e)
				{
					// Safe mode: the failing tween dies, the others go on.
					Debug.Log("DOTween: tween killed after an error: " + e.GetType().Name + ": " + e.Message);
					t.killed = true;
					alive = false;
				}
				if (!alive) tweens.Remove(t);
			}
		}
	}

	/// <summary>Hidden component whose Update advances every tween.</summary>
	public sealed class DOTweenRunner : MonoBehaviour
	{
		void Update() { DOTween.Update(Time.deltaTime); }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return WithTarget(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return WithTarget(DOTween.To(() => target.position, x => target.position = x, endValue, duration), target);
		}

		static Tweener WithTarget(Tweener t, UnityEngine.Object target)
		{
			t.target = target;
			t.hasTarget = true;
			return t;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>
		/// Only flags the tween, which leaves the list on the runner's next update; there is no
		/// complete argument as in the library's Kill.
		/// </summary>
		public static void Kill(this Tween t) { t.killed = true; }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		/// <summary>-1 loops forever; 0 counts as 1.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops); return t; }

		public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
	}

	static class EaseCurve
	{
		internal static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			float u = 1f - t;
			switch (ease)
			{
				case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1));
				default: return 1f - u * u;
			}
		}
	}
}
