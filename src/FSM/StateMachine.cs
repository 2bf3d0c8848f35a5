using UnityEngine;

namespace FSM
{
	/// <summary>
	/// Runs a chain of States, one at a time. It starts at startState by itself unless StartAtState is called first,
	/// and currentState becomes null when a state moves on to no state.
	/// </summary>
	public class StateMachine : MonoBehaviour
	{
		public State startState;

		private State current;
		private float timeInState;

		public State currentState
		{
			get { return current; }
		}

		void Start()
		{
			if (current == null && startState != null)
			{
				StartAtState(startState);
			}
		}

		public void StartAtState(State state)
		{
			ChangeState(state);
		}

		/// <summary>
		/// A message the current state has no transition for is ignored.
		/// </summary>
		public void SendFSMMessage(string message)
		{
			if (current == null)
			{
				return;
			}
			State.Transition transition = current.TransitionFor(message);
			if (transition != null)
			{
				ChangeState(transition.target);
			}
		}

		void Update()
		{
			if (current == null || current.duration < 0f)
			{
				return;
			}
			timeInState += Time.deltaTime;
			if (timeInState >= current.duration)
			{
				ChangeState(current.nextState);
			}
		}

		private void ChangeState(State state)
		{
			if (current != null)
			{
				current.Show(false);
			}
			current = state;
			timeInState = 0f;
			if (current != null)
			{
				current.Show(true);
			}
		}
	}
}
