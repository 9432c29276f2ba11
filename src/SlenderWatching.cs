/*
 * Standing state, run in the physics step. Within 5 units it seizes the player. Otherwise it
 * counts steps in which the player can see it and, past 60, teleports and starts the static. When
 * far enough and unseen or unlit, it resumes navigating.
 */
using UnityEngine;

[System.Serializable]
public class SlenderWatching : FSMState {
	[System.NonSerialized]
	public SlenderBasic parent;
	
	private int 	seenCnt;
	private float 	distance;
	private bool	isFlashlightOff;
	private float 	attackDistance = 5.0f;
	
	public SlenderWatching () {
	}
	
	public override void OnEnter () {
        if (parent.debugOn)
        {
            Debug.Log(string.Format("{0}: Entering", this));
        }
        // The count restarts on each entry, and sightings need not be consecutive within one
        // visit.
        seenCnt = 0;

		if (parent.navMeshAgent.enabled == true) {
			parent.navMeshAgent.Stop ();
        }
    }
	
    public override void OnFixedUpdate()
    {
		// Vector3.Distance is never negative, so the Abs leaves it unchanged.
		distance = Mathf.Abs( Vector3.Distance( parent.gameObject.transform.position, parent.player.transform.position ));
		if (distance < attackDistance) {
			parent.GoToState (parent.S_SlenderHold);
		} else {

			if (parent.PlayerCanSeeSlenderman ()) {
				seenCnt++;
				// The teleport comes on the 61st sighting; with a 0.02 s fixed step that is at
				// least 1.22 seconds of being seen.
				if (seenCnt > 60) {
					parent.GoToState (parent.S_SlenderTeleport);
					parent.StartStatic ();
					// Returning keeps the navigate check below from overriding the teleport in the
					// same step.
					return;
				}
			} 
			float distance = parent.GetDistanceToPlayer ();

			if (distance >= parent.navMeshAgent.stoppingDistance + 1.0f) {
				isFlashlightOff = !parent.gameManager.flashlight.enabled;
				if (!parent.PlayerCanSeeSlenderman () || isFlashlightOff == true) {
					parent.GoToState (parent.S_SlenderNavigate);
				}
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
