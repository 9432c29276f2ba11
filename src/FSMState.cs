/// <summary>
/// Base of the states an FSMSystem runs; each hook does nothing unless a state overrides it.
/// </summary>
[System.Serializable]
public class FSMState {
	public virtual void OnEnter () {
	}

	public virtual void OnUpdate () {
	}

	public virtual void OnFixedUpdate () {
	}

	public virtual void OnExit () {
	}
}
