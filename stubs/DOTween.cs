// Stand-in for the DOTween plug-in (DG.Tweening): tweens that really move, scale and colour over the
// simulated clock, Sequences that run their parts in order, OnComplete, DOKill. The engine ticks them
// once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { OutQuad, InOutExpo }

	public abstract class Tween
	{
		internal float elapsed;
		internal bool playing = true, autoKill = true, killed;
		internal TweenCallback onComplete;

		internal abstract float Duration { get; }

		/// <summary>
		/// Shows the state at that time from the start.
		/// </summary>
		internal abstract void Goto(float t);

		internal void Step(float dt)
		{
			if (!playing || killed) return;
			elapsed = Math.Min(elapsed + dt, Duration);
			Goto(elapsed);
			if (elapsed >= Duration)
			{
				playing = false;
				if (autoKill) killed = true;
				if (onComplete != null) onComplete();
			}
		}

		public void Pause() { playing = false; }

		public void Restart(bool includeDelay)
		{
			elapsed = 0;
			killed = false;
			playing = true;
			Goto(0);
			if (!DOTween.active.Contains(this)) DOTween.active.Add(this);
		}
	}

	public sealed class Tweener : Tween
	{
		internal Component target;
		readonly float duration;
		readonly Action begin;
		readonly Action<float> apply;
		internal Ease ease = Ease.OutQuad;
		bool begun;

		internal Tweener(Component target, float duration, Action begin, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			this.apply = apply;
			DOTween.active.Add(this);
		}

		internal override float Duration { get { return duration; } }

		internal override void Goto(float t)
		{
			if (!begun)
			{
				begun = true;
				begin();
			}
			float p = duration <= 0 ? 1 : Math.Min(1, t / duration);
			apply(Evaluate(p));
		}

		float Evaluate(float p)
		{
			if (ease == Ease.OutQuad) return 1 - (1 - p) * (1 - p);
			if (p <= 0 || p >= 1) return p;
			return p < 0.5f ? (float)Math.Pow(2, 20 * p - 10) / 2 : (2 - (float)Math.Pow(2, -20 * p + 10)) / 2;
		}

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<KeyValuePair<Tween, float>> parts = new List<KeyValuePair<Tween, float>>();

		internal Sequence() { DOTween.active.Add(this); }

		internal override float Duration { get { return parts.Sum(p => p.Value); } }

		internal override void Goto(float t)
		{
			float start = 0;
			foreach (var part in parts)
			{
				if (t < start) break;
				if (part.Key != null) part.Key.Goto(Math.Min(t - start, part.Value));
				start += part.Value;
			}
		}

		/// <summary>
		/// The tween now plays as a part of this sequence, after the parts before it.
		/// </summary>
		public Sequence Append(Tween tween)
		{
			DOTween.active.Remove(tween);
			parts.Add(new KeyValuePair<Tween, float>(tween, tween.Duration));
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			parts.Add(new KeyValuePair<Tween, float>(null, interval));
			return this;
		}

		public Sequence OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		public Sequence SetAutoKill(bool autoKillOnCompletion)
		{
			autoKill = autoKillOnCompletion;
			return this;
		}
	}

	public static class DOTween
	{
		internal static List<Tween> active = new List<Tween>();

		public static Sequence Sequence() { return new Sequence(); }

		internal static void Tick(float dt)
		{
			foreach (var tween in active.ToList())
			{
				var tweener = tween as Tweener;
				if (tweener != null && tweener.target.gameObject.destroyed) tween.killed = true;
				tween.Step(dt);
			}
			active.RemoveAll(t => t.killed);
		}

		internal static void KillAll() { active = new List<Tween>(); }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			return new Tweener(target, duration, () => from = target.position,
				p => target.position = Vector3.LerpUnclamped(from, endValue, p));
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			Color from = Color.white;
			return new Tweener(target, duration, () => from = target.color,
				p => target.color = Color.LerpUnclamped(from, endValue, p));
		}

		/// <summary>
		/// The scale swings by the punch, fading out, and ends where it started.
		/// </summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			// This stub ignores elasticity, unlike DOTween, where it sets how far the scale swings
			// back past its start.
			Vector3 from = Vector3.one;
			return new Tweener(target, duration, () => from = target.localScale,
				p => target.localScale = from + punch * ((float)Math.Sin(p * vibrato * Math.PI) * (1 - p)));
		}

		/// <summary>
		/// Stops the tweens of that transform where they are.
		/// </summary>
		public static int DOKill(this Transform target)
		{
			var mine = DOTween.active.OfType<Tweener>().Where(t => t.target == target).ToList();
			foreach (var t in mine) t.killed = true;
			DOTween.active.RemoveAll(t => t.killed);
			return mine.Count;
		}
	}
}
