/*
 * Chase state. On entry it plays the run animation and faces the player. Each physics step it
 * repaths to the player when the agent has no path or a complete one. It switches to waiting once
 * strictly inside stopping distance.
 */
using UnityEngine;

[System.Serializable]
public class TimmyNavigate : FSMState {
	[System.NonSerialized]
	public TimmyBasic parent;

	public TimmyNavigate () {

	}
	
	public override void OnEnter () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Entering", this));
		}
		Debug.Log ("Playing Timmy");
		parent.getAnimation().CrossFade("run");
		Debug.Log ("Setting RUN ANIMATION");

		TALVOLIOUtils.TurnTowards (parent.gameObject, parent.getPlayer ().transform.position);

	}
	
	public override void OnFixedUpdate () {
		NavMeshAgent nma = parent.getNavMeshAgent ();
		// PathComplete means the path reaches its target, so a reachable path is recomputed every
		// step and follows the moving player.
		if ( (nma.hasPath == false) || (nma.pathStatus == NavMeshPathStatus.PathComplete)) {
		
			Debug.Log ("---------------------------------------------------------");
			nma.SetDestination (parent.getPlayer ().transform.position);
		} 

        // Waits only once strictly inside stoppingDistance; until the first path is ready the
        // remaining distance reads zero, which is no arrival.
        if (nma.hasPath && nma.remainingDistance < nma.stoppingDistance )
        {
			parent.GoToState (parent.S_TimmyWait);
        }
		Debug.Log (nma.remainingDistance);
    }
	
	public override void OnExit () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Exiting", this));
		}
	}
}
