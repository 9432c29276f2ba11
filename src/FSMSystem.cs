using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one state at a time: GoToState exits the current state and enters the next at once, and
/// Update and FixedUpdate pass on to the current state.
/// </summary>
public class FSMSystem : MonoBehaviour {
	private List<FSMState> states = new List<FSMState>();
	private FSMState currentState;

	public FSMState CurrentState {
		get { return currentState; }
	}

	public void AddState (FSMState state) {
		states.Add(state);
	}

	public void GoToState (FSMState state) {
		if (currentState != null) {
			currentState.OnExit();
		}
		currentState = state;
		currentState.OnEnter();
	}

	void Update () {
		if (currentState != null) {
			currentState.OnUpdate();
		}
	}

	void FixedUpdate () {
		if (currentState != null) {
			currentState.OnFixedUpdate();
		}
	}
}
