using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of flag states that can be on together. A state is entered only while none of its forbidden states is on,
/// and a state with a positive duration ends by itself when that time is up. Entering and ending a state call the
/// delegates given to Init; subclasses say what each state's rules are through getStateDef.
/// </summary>
public abstract class StateMachine : MonoBehaviour
{
	public class StateDef
	{
		public int state;
		/// <summary>
		/// Mask of states that refuse this one while any of them is on.
		/// </summary>
		public int forbiddenTransitions;
		/// <summary>
		/// Seconds the state lasts. Zero or less means it lasts until it is ended.
		/// </summary>
		public float duration;
	}

	private int currentStates;
	private EnterStateDelegate enterState;
	private ExitStateDelegate exitState;
	private Dictionary<int, float> timeLeft = new Dictionary<int, float>();

	/// <summary>
	/// Starts with no state on.
	/// </summary>
	public void Init(EnterStateDelegate onEnterState, ExitStateDelegate onExitState)
	{
		enterState = onEnterState;
		exitState = onExitState;
		currentStates = 0;
		timeLeft.Clear();
	}

	public abstract StateDef getStateDef(int state);

	/// <summary>
	/// Returns false, with nothing changed, when a forbidden state is on. Entering a state that is already on
	/// restarts its time and calls the enter delegate again.
	/// </summary>
	public bool AttemptSetState(int state)
	{
		StateDef def = getStateDef(state);
		if ((currentStates & def.forbiddenTransitions) != 0)
		{
			return false;
		}
		currentStates |= state;
		timeLeft.Remove(state);
		if (def.duration > 0f)
		{
			timeLeft[state] = def.duration;
		}
		enterState(state);
		return true;
	}

	/// <summary>
	/// Ending a state that is not on does nothing.
	/// </summary>
	public void AttemptEndState(int state)
	{
		if (!InState(state))
		{
			return;
		}
		currentStates &= ~state;
		timeLeft.Remove(state);
		exitState(state);
	}

	/// <summary>
	/// True when any state of the mask is on.
	/// </summary>
	public bool InState(int mask)
	{
		return (currentStates & mask) != 0;
	}

	/// <summary>
	/// Turns on flags that have no definition, so no rule, time or delegate applies to them.
	/// </summary>
	public void SetStates(int mask)
	{
		currentStates |= mask;
	}

	/// <summary>
	/// Turns states off without calling the exit delegate.
	/// </summary>
	public void ClearStates(int mask)
	{
		currentStates &= ~mask;
		foreach (int state in new List<int>(timeLeft.Keys))
		{
			if ((state & mask) != 0)
			{
				timeLeft.Remove(state);
			}
		}
	}

	void Update()
	{
		foreach (int state in new List<int>(timeLeft.Keys))
		{
			// An exit delegate run earlier in this loop may have ended this state already.
			if (!timeLeft.ContainsKey(state))
			{
				continue;
			}
			timeLeft[state] -= Time.deltaTime;
			if (timeLeft[state] <= 0f)
			{
				AttemptEndState(state);
			}
		}
	}
}
