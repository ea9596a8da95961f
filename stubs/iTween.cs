// Stand-in for the iTween plug-in and its GameObject extensions: moves, rotations, fades and punches
// that really happen over the simulated clock; "oncomplete" calls the named method on its target. A new
// rotation of an object replaces the one it had. The engine ticks them once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class iTween
{
	sealed class Trabajo
	{
		public GameObject target;
		public string kind;
		public float delay, duration, elapsed;
		public Action begin;
		public Action<float> apply;
		public string oncomplete;
		public GameObject oncompletetarget;
		public bool begun, done;
	}

	static List<Trabajo> trabajos = new List<Trabajo>();

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	static void Add(GameObject target, string kind, float time, float delay, Action begin, Action<float> apply)
	{
		Add(new Trabajo { target = target, kind = kind, duration = time, delay = delay, begin = begin, apply = apply });
	}

	static void Add(Trabajo trabajo)
	{
		foreach (var t in trabajos.Where(t => t.target == trabajo.target && t.kind == trabajo.kind)) t.done = true;
		trabajos.Add(trabajo);
	}

	/// <summary>
	/// Adds "amount" degrees to the rotation over "time", then calls "oncomplete" on "oncompletetarget".
	/// </summary>
	public static void RotateAdd(GameObject target, Hashtable args)
	{
		var amount = (Vector3)args["amount"];
		Vector3 from = Vector3.zero;
		Add(new Trabajo
		{
			target = target, kind = "rotate",
			duration = Convert.ToSingle(args["time"]), delay = Convert.ToSingle(args["delay"] ?? 0f),
			begin = () => from = target.transform.eulerAngles,
			apply = p => target.transform.eulerAngles = from + amount * p,
			oncomplete = (string)args["oncomplete"], oncompletetarget = args["oncompletetarget"] as GameObject
		});
	}

	/// <summary>
	/// Called every frame: eases the object toward the position, most of the way in that time.
	/// </summary>
	public static void MoveUpdate(this GameObject target, Vector3 position, float time)
	{
		float f = Math.Min(1, Time.deltaTime * 3 / time);
		target.transform.position = Vector3.LerpUnclamped(target.transform.position, position, f);
	}

	public static void RotateUpdate(this GameObject target, Vector3 rotation, float time)
	{
		float f = Math.Min(1, Time.deltaTime * 3 / time);
		target.transform.eulerAngles = Angulos(target.transform.eulerAngles, rotation, f);
	}

	static Vector3 Angulos(Vector3 from, Vector3 to, float p)
	{
		return new Vector3(Mathf.LerpAngle(from.x, to.x, p), Mathf.LerpAngle(from.y, to.y, p), Mathf.LerpAngle(from.z, to.z, p));
	}

	public static void RotateTo(this GameObject target, Vector3 rotation, float time, float delay)
	{
		Vector3 from = Vector3.zero;
		Add(target, "rotate", time, delay, () => from = target.transform.eulerAngles,
			p => target.transform.eulerAngles = Angulos(from, rotation, p));
	}

	/// <summary>
	/// The amount is in whole turns.
	/// </summary>
	public static void RotateBy(this GameObject target, Vector3 amount, float time, float delay)
	{
		Vector3 from = Vector3.zero;
		Add(target, "rotate", time, delay, () => from = target.transform.eulerAngles,
			p => target.transform.eulerAngles = from + amount * 360f * p);
	}

	/// <summary>
	/// Fades the alpha of the object's sprite, or of its renderer's material.
	/// </summary>
	public static void FadeTo(this GameObject target, float alpha, float time, float delay)
	{
		var renderer = target.GetComponent<Renderer>();
		if (renderer == null) return;
		var sprite = renderer as SpriteRenderer;
		float from = 0;
		Add(target, "fade", time, delay, () => from = sprite != null ? sprite.color.a : renderer.material.color.a, p =>
		{
			float a = from + (alpha - from) * p;
			if (sprite != null) sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
			else renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, a);
		});
	}

	/// <summary>
	/// The position swings by the amount, fading out, and ends where it started.
	/// </summary>
	public static void PunchPosition(this GameObject target, Vector3 amount, float time, float delay)
	{
		Vector3 from = Vector3.zero;
		Add(target, "punchposition", time, delay, () => from = target.transform.position,
			p => target.transform.position = from + amount * ((float)Math.Sin(p * 6 * Math.PI) * (1 - p)));
	}

	internal static void Tick(float dt)
	{
		foreach (var t in trabajos.ToList())
		{
			if (t.done) continue;
			if (t.target.destroyed)
			{
				t.done = true;
				continue;
			}
			t.elapsed += dt;
			if (t.elapsed < t.delay) continue;
			if (!t.begun)
			{
				t.begun = true;
				t.begin();
			}
			float p = t.duration <= 0 ? 1 : Math.Min(1, (t.elapsed - t.delay) / t.duration);
			t.apply(p);
			if (p >= 1)
			{
				t.done = true;
				if (t.oncomplete != null) (t.oncompletetarget ?? t.target).SendMessage(t.oncomplete);
			}
		}
		trabajos.RemoveAll(t => t.done);
	}

	internal static void KillAll() { trabajos = new List<Trabajo>(); }
}
