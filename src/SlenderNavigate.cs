/*
 * Chase state. On entry it re-enables the nav-mesh agent, resumes it toward the player and starts
 * the walk. Each frame it drops to watching when the lit player can see the figure or when it is
 * within stopping distance plus one unit. It requests a fresh path to the player whenever the
 * agent has none.
 */
using UnityEngine;

[System.Serializable]
public class SlenderNavigate : FSMState {
	[System.NonSerialized]
	public SlenderBasic parent;

	private Vector3 			targetPosition;
	private bool				isFlashlightOff;
	private float 				MAX_UPDATE_DISTANCE = 4;

	public SlenderNavigate () {

	}
	
	public override void OnEnter () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Entering", this));
		}
		// The agent is turned back on here because the spawn state turns it off after warping, and
		// resumed because Watching and Wait stop it.
		parent.navMeshAgent.enabled = true;
		parent.navMeshAgent.Resume();
		parent.navMeshAgent.SetDestination(parent.player.transform.position);
		parent.SetWalkAnimation();
	}

    public override void OnUpdate()
    {

        isFlashlightOff = !parent.gameManager.flashlight.enabled;
        if ((parent.PlayerCanSeeSlenderman()) && !isFlashlightOff)
        {
            parent.GoToState(parent.S_SlenderWatching);
        }

        // The one-unit margin lets the hand-off happen just before the agent settles at its
        // stopping distance.
        if (parent.navMeshAgent.remainingDistance <= parent.navMeshAgent.stoppingDistance + 1.0f)
        {
            parent.GoToState(parent.S_SlenderWatching);
        }
        // The destination is otherwise set only on entry, so this keeps the chase going after the
        // path ends or is cleared.
        if (parent.navMeshAgent.hasPath == false)
        {
            targetPosition = parent.player.transform.position;
            parent.navMeshAgent.SetDestination(parent.player.transform.position);
        }
    }

	/// <summary>
	/// True when the player has moved more than MAX_UPDATE_DISTANCE (4 units) from targetPosition.
	/// That field is only refreshed when the agent had no path.
	/// </summary>
	public bool updatePathToPlayer() {
		if (Vector3.Distance(targetPosition, parent.player.transform.position) > MAX_UPDATE_DISTANCE) {
			return true;
        }
        return false;
    }
	
	public override void OnExit () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Exiting", this));
		}
		// The idle animation is set here because every state this one hands off to keeps the
		// figure standing.
		parent.SetIdleAnimation();
	}
}
