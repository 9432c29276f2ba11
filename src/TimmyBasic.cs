/*
 * Owns Timmy's state machine. In Awake it survives scene loads, registers its four
 * inspector-assigned states, gives each a back-reference and starts in idle. The getters look up
 * the terrain, player, agent and animation on every call. Paused and Active let other code freeze
 * or restart it.
 */
using UnityEngine;

[RequireComponent (typeof (NavMeshAgent))]
public class TimmyBasic : FSMSystem {

	public bool debugOn;
	
	public TimmyPaused S_TimmyPaused;
	public TimmyIdle S_TimmyIdle;
	public TimmyNavigate S_TimmyNavigate;
	public TimmyWait S_TimmyWait;


	public TimmyBasic () {
	}
	
	void Awake() {
        Debug.Log("++++++++++++++++++++++ TIMMY AWAY ++++++++++++++++++++");

		DontDestroyOnLoad (this);
		// Every parent is set before GoToState, since each state's OnEnter reads parent.
		AddState(S_TimmyPaused);
		S_TimmyPaused.parent = this;
		AddState(S_TimmyIdle);
		S_TimmyIdle.parent = this;
		AddState (S_TimmyNavigate);
		S_TimmyNavigate.parent = this;
		AddState (S_TimmyWait);
		S_TimmyWait.parent = this;

		GoToState(S_TimmyIdle);
	}
	
	public GameObject getTerrain() {
		return GameObject.FindGameObjectWithTag("Terrain");
	}
	
	public NavMeshAgent getNavMeshAgent() {
		// This looks the component up by its type name string.
		return GetComponent("NavMeshAgent") as NavMeshAgent;
	}
	
	public GameObject getPlayer() {
		return GameObject.FindGameObjectWithTag ("Player");
	}
	
	public Animation getAnimation() {
		return gameObject.GetComponentInChildren<Animation> ();
	}
	
	public void Paused() {
		GoToState(S_TimmyPaused);
	}
	
	public void Active () {
		GoToState(S_TimmyIdle);
	}
}
