using System.Collections.Generic;
using UnityEngine;

namespace FSM
{
	/// <summary>
	/// One state of a StateMachine. Its objects are shown while it is current. It moves on to nextState after
	/// duration seconds (at once for 0), or waits for a message when duration is negative; a message it has a
	/// transition for moves it to that transition's state.
	/// </summary>
	public class State : MonoBehaviour
	{
		[System.Serializable]
		public class Transition
		{
			public string message;
			public State target;
		}

		public float duration = 0f;
		public State nextState;
		public List<Transition> transitions;
		public GameObject[] showWhileCurrent;

		/// <summary>
		/// Returns null when no transition takes the message.
		/// </summary>
		public Transition TransitionFor(string message)
		{
			foreach (Transition transition in transitions)
			{
				if (transition.message == message)
				{
					return transition;
				}
			}
			return null;
		}

		public void Show(bool show)
		{
			foreach (GameObject shown in showWhileCurrent)
			{
				shown.SetActive(show);
			}
		}
	}
}
