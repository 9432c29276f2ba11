/*
 * Idle state. Every 31st physics step, it checks whether the player is inside Timmy's 45-degree
 * view cone or within 10 units, and if so starts the chase.
 */
using UnityEngine;

[System.Serializable]
public class TimmyIdle : FSMState {
	[System.NonSerialized]
	public TimmyBasic parent;
	
	private int 	cnt;
	private bool	canSeePlayer;
	private float	dist;
	private int		ticks = 30;	// update upon raycast every 30 frames
	
	public TimmyIdle () {
	}
	
	public override void OnEnter () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Entering", this));
		}
		
		Debug.Log("Idle Timmy");

		cnt = 0;
		parent.getAnimation().CrossFade("idle");
	}
	
	public override void OnFixedUpdate ()
	{
		// Because of the pre-increment, the check fires when cnt reaches 31, not 30.
		if (++cnt > ticks) {
			cnt = 0;
			Debug.Log ("Idle look for player");
				
			// This uses Timmy's facing, so the distance test is what catches a player behind it.
			canSeePlayer = TALVOLIOUtils.isPointInSimpleFrustum90(parent.transform, parent.getPlayer().transform.position );
			dist = Vector3.Distance( parent.transform.position, parent.getPlayer().transform.position );
			if (canSeePlayer || dist < 10f) {
				parent.GoToState (parent.S_TimmyNavigate);
			}
		}
	}
	
	public override void OnExit () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Exiting", this));
		}
	}
}
