// Stand-in for the Unity engine's MonoBehaviour (UnityEngine assembly): coroutines, Invoke/InvokeRepeating and
// print. The lifecycle messages (Awake, Start, Update, ...) are called by the player loop in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public static void print(object message) { Debug.Log(message); }

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value != null ? 1 : 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Coroutine.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Coroutine.Stop(this, c => c.methodName == methodName); }
		public void StopAllCoroutines() { Coroutine.Stop(this, c => true); }

		// ---- invoke ----

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Invocation.All.Add(new Invocation { owner = this, methodName = methodName, due = Time.time + time, repeatRate = repeatRate });
		}
	}

	/// <summary>A pending Invoke/InvokeRepeating; run by the player loop after Update.</summary>
	internal sealed class Invocation
	{
		internal static readonly List<Invocation> All = new List<Invocation>();
		internal MonoBehaviour owner;
		internal string methodName;
		internal float due, repeatRate;

		internal static void RunDue()
		{
			foreach (Invocation inv in All.ToArray())
			{
				if (!All.Contains(inv) || Time.time < inv.due) continue;
				if (inv.owner.destroyed) { All.Remove(inv); continue; }
				if (inv.repeatRate > 0f) inv.due += inv.repeatRate; else All.Remove(inv);
				if (!Messages.Send(inv.owner, inv.methodName, null, false))
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>A running coroutine. The player loop resumes it when what it yielded is over.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, FixedUpdate, Condition }

		internal static readonly List<Coroutine> Running = new List<Coroutine>();

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal Coroutine waiter;
		Wait wait;
		float resumeAt;
		int yieldFrame;
		Func<bool> condition;

		Coroutine() { }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			Running.Add(co);
			co.Step();
			return co;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in Running.ToArray())
				if (co.owner == (object)owner && which(co)) { co.done = true; Running.Remove(co); }
		}

		internal static void StopOwnedBy(GameObject go)
		{
			foreach (Coroutine co in Running.ToArray())
				if (co.owner.gameObject == (object)go) { co.done = true; Running.Remove(co); }
		}

		void Step()
		{
			if (done) return;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (done) return;
			if (!more) { Finish(); return; }
			object y = routine.Current;
			yieldFrame = Time.frameCount;
			wait = Wait.Frame;
			condition = null;
			if (y is WaitForSeconds) { wait = Wait.Seconds; resumeAt = Time.time + ((WaitForSeconds)y).seconds; }
			else if (y is WaitForEndOfFrame) wait = Wait.EndOfFrame;
			else if (y is WaitForFixedUpdate) wait = Wait.FixedUpdate;
			else if (y is WWW) { WWW w = (WWW)y; wait = Wait.Condition; condition = () => w.isDone; }
			else if (y is AsyncOperation) { AsyncOperation op = (AsyncOperation)y; wait = Wait.Condition; condition = () => op.isDone; }
			else if (y is IEnumerator) y = Start(owner, (IEnumerator)y, null);
			if (y is Coroutine)
			{
				Coroutine child = (Coroutine)y;
				wait = Wait.Condition;
				condition = () => child.done;
				if (!child.done) child.waiter = this;
			}
		}

		void Finish()
		{
			done = true;
			Running.Remove(this);
			Coroutine w = waiter;
			waiter = null;
			if (w != null && Running.Contains(w)) w.Step();
		}

		bool Ready(Wait phase)
		{
			if (done) return false;
			switch (wait)
			{
				case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
				case Wait.FixedUpdate: return phase == Wait.FixedUpdate;
				case Wait.Seconds: return phase == Wait.Frame && Time.time >= resumeAt && yieldFrame < Time.frameCount;
				case Wait.Condition: return phase == Wait.Frame && yieldFrame < Time.frameCount && condition();
				default: return phase == Wait.Frame && yieldFrame < Time.frameCount;
			}
		}

		/// <summary>Resumes every coroutine whose wait is over in this phase of the frame.</summary>
		internal static void Resume(Wait phase)
		{
			foreach (Coroutine co in Running.ToArray())
				if (co.Ready(phase)) co.Step();
		}

		internal static void ResumeFrame() { Resume(Wait.Frame); }
		internal static void ResumeEndOfFrame() { Resume(Wait.EndOfFrame); }
		internal static void ResumeFixed() { Resume(Wait.FixedUpdate); }
	}
}
