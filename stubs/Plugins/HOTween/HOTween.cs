// Stand-in for HOTween 1.x (Holoville.HOTween plug-in): To and From tween named fields or
// properties (float, int, Vector3, Quaternion, Color) of any object over time, linearly; a
// Sequence runs tweens, intervals and callbacks on one timeline and calls OnComplete at its end.
// A hidden driver object steps everything on the engine's clock each frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Holoville.HOTween
{
	/// <summary>
	/// Every tween and sequence joins the driver's shared running list when it is made, and each
	/// frame the driver advances its elapsed time, clamped to its Duration, and poses its values.
	/// The update type and time scale are taken from HOTween's defaults at that moment. A sequence
	/// takes its inserted tweens off that list and poses them itself, each offset by its insert
	/// time. A component leaves the list when it reaches its Duration, which for a tweener is its
	/// delay plus its length, or when its Unity target is destroyed.
	/// </summary>
	public enum UpdateType { Update, TimeScaleIndependentUpdate }

	public class HOTween
	{
		public static UpdateType defUpdateType = UpdateType.Update;
		public static float defTimeScale = 1f;

		public static Tweener To(object target, float duration, string propName, object endVal)
		{
			return To(target, duration, new TweenParms().Prop(propName, endVal));
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			return Start(new Tweener(target, duration, parms, false));
		}

		public static Tweener From(object target, float duration, string propName, object fromVal)
		{
			return From(target, duration, new TweenParms().Prop(propName, fromVal));
		}

		public static Tweener From(object target, float duration, TweenParms parms)
		{
			return Start(new Tweener(target, duration, parms, true));
		}

		static Tweener Start(Tweener tweener)
		{
			HOTweenDriver.Add(tweener);
			return tweener;
		}
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal float delay;

		public TweenParms Prop(string propName, object endVal)
		{
			props.Add(new KeyValuePair<string, object>(propName, endVal));
			return this;
		}

		public TweenParms Delay(float delay)
		{
			this.delay = delay;
			return this;
		}
	}

	public class SequenceParms
	{
		internal Action onComplete;

		public SequenceParms OnComplete(Action callback)
		{
			onComplete = callback;
			return this;
		}
	}

	public abstract class ABSTweenComponent
	{
		internal readonly UpdateType updateType = HOTween.defUpdateType;
		internal readonly float timeScale = HOTween.defTimeScale;
		internal bool paused;
		float elapsed;

		internal abstract float Duration { get; }

		// Puts the tweened values where they are `time` seconds in.
		internal abstract void GoTo(float time);

		internal virtual bool TargetDestroyed { get { return false; } }

		public void Play() { paused = false; }

		public void Kill() { HOTweenDriver.Remove(this); }

		internal void Step(float scaledDelta, float realDelta)
		{
			if (paused) return;
			float delta = updateType == UpdateType.TimeScaleIndependentUpdate ? realDelta : scaledDelta;
			elapsed = Math.Min(elapsed + delta * timeScale, Duration);
			GoTo(elapsed);
			if (elapsed >= Duration)
			{
				HOTweenDriver.Remove(this);
				OnComplete();
			}
		}

		protected virtual void OnComplete() { }
	}

	public class Tweener : ABSTweenComponent
	{
		class Prop
		{
			public PropertyInfo property;
			public FieldInfo field;
			public object from, to;
		}

		readonly object target;
		readonly float duration, delay;
		readonly bool isFrom;
		readonly List<Prop> props = new List<Prop>();
		bool started;

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			this.target = target;
			this.duration = duration;
			this.isFrom = isFrom;
			delay = parms.delay;
			foreach (KeyValuePair<string, object> pair in parms.props)
			{
				Prop p = new Prop();
				p.property = target.GetType().GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance);
				if (p.property == null) p.field = target.GetType().GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
				object value = ConvertTo(pair.Value, p.property != null ? p.property.PropertyType : p.field.FieldType);
				if (isFrom) p.from = value; else p.to = value;
				props.Add(p);
			}
			// From starts at the given values at once and goes back to the current ones.
			if (isFrom)
			{
				foreach (Prop p in props)
				{
					p.to = Get(p);
					Set(p, p.from);
				}
				started = true;
			}
		}

		internal override float Duration { get { return delay + duration; } }

		internal override bool TargetDestroyed
		{
			get { return target is Object && (Object)target == null; }
		}

		internal override void GoTo(float time)
		{
			if (time < delay) return;
			if (!started)
			{
				started = true;
				foreach (Prop p in props) p.from = Get(p);
			}
			float f = duration > 0f ? Math.Min(1f, (time - delay) / duration) : 1f;
			foreach (Prop p in props) Set(p, Lerp(p.from, p.to, f));
		}

		object Get(Prop p) { return p.property != null ? p.property.GetValue(target, null) : p.field.GetValue(target); }

		void Set(Prop p, object value)
		{
			if (p.property != null) p.property.SetValue(target, value, null);
			else p.field.SetValue(target, value);
		}

		// End values may come as another numeric type, such as an int 0 for a float alpha.
		static object ConvertTo(object value, Type type)
		{
			if (type == typeof(float) || type == typeof(int)) return Convert.ChangeType(value, type);
			return value;
		}

		static object Lerp(object a, object b, float f)
		{
			if (a is float) return (float)a + ((float)b - (float)a) * f;
			if (a is int) return (int)Math.Round((int)a + ((int)b - (int)a) * f);
			if (a is Vector3) return Vector3.Lerp((Vector3)a, (Vector3)b, f);
			if (a is Quaternion) return Quaternion.Slerp((Quaternion)a, (Quaternion)b, f);
			Color ca = (Color)a, cb = (Color)b;
			return new Color(ca.r + (cb.r - ca.r) * f, ca.g + (cb.g - ca.g) * f, ca.b + (cb.b - ca.b) * f, ca.a + (cb.a - ca.a) * f);
		}
	}

	public class Sequence : ABSTweenComponent
	{
		class Item
		{
			public float at;
			public ABSTweenComponent tween;
			public Action callback;
		}

		readonly SequenceParms parms;
		readonly List<Item> items = new List<Item>();
		float duration;

		public Sequence() : this(new SequenceParms()) { }

		// A sequence waits for Play.
		public Sequence(SequenceParms parms)
		{
			this.parms = parms;
			paused = true;
			HOTweenDriver.Add(this);
		}

		internal override float Duration { get { return duration; } }

		public float Insert(float time, ABSTweenComponent tween)
		{
			// The sequence steps the tween from now on.
			HOTweenDriver.Remove(tween);
			items.Add(new Item { at = time, tween = tween });
			duration = Math.Max(duration, time + tween.Duration);
			return duration;
		}

		public float Append(ABSTweenComponent tween) { return Insert(duration, tween); }

		public float AppendInterval(float interval)
		{
			duration += interval;
			return duration;
		}

		public float AppendCallback(Action callback)
		{
			items.Add(new Item { at = duration, callback = callback });
			return duration;
		}

		internal override void GoTo(float time)
		{
			foreach (Item item in items.ToArray())
			{
				if (time < item.at) continue;
				if (item.tween != null)
				{
					item.tween.GoTo(Math.Min(time - item.at, item.tween.Duration));
				}
				else if (item.callback != null)
				{
					Action callback = item.callback;
					item.callback = null;
					callback();
				}
			}
		}

		protected override void OnComplete()
		{
			if (parms.onComplete != null) parms.onComplete();
		}
	}

	// The hidden object whose Update steps every running tween and sequence.
	public class HOTweenDriver : MonoBehaviour
	{
		static HOTweenDriver sInstance;
		static readonly List<ABSTweenComponent> sRunning = new List<ABSTweenComponent>();

		internal static void Add(ABSTweenComponent tween)
		{
			if (sInstance == null)
			{
				GameObject go = new GameObject("HOTween");
				DontDestroyOnLoad(go);
				sInstance = go.AddComponent<HOTweenDriver>();
			}
			sRunning.Add(tween);
		}

		internal static void Remove(ABSTweenComponent tween) { sRunning.Remove(tween); }

		void Update()
		{
			foreach (ABSTweenComponent tween in sRunning.ToArray())
			{
				if (!sRunning.Contains(tween)) continue;
				if (tween.TargetDestroyed) Remove(tween);
				else tween.Step(Time.deltaTime, Time.unscaledDeltaTime);
			}
		}

		void OnDestroy()
		{
			sRunning.Clear();
			sInstance = null;
		}
	}
}

namespace Holoville.HOTween.Core
{
	// src only imports this namespace.
	static class NamespacePlaceholder { }
}

namespace Holoville.HOTween.Plugins
{
	// src only imports this namespace.
	static class NamespacePlaceholder { }
}
