/*
 * Holding state that stops the agent and faces the player. Each frame it returns to navigating
 * once the player is at least stopping distance plus one unit away and either cannot see the
 * figure or has the flashlight off.
 */
using UnityEngine;

[System.Serializable]
public class SlenderWait : FSMState {
	[System.NonSerialized]
	public SlenderBasic parent;

	private bool	isFlashlightOff;

	public SlenderWait () {

	}
	
	public override void OnEnter () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Entering", this));
		}

		parent.SetIdleAnimation();
		// Stop is called only on an enabled agent, since the spawn state leaves it disabled.
		if (parent.navMeshAgent.enabled == true) {
			parent.navMeshAgent.Stop ();
        }
		parent.FacePlayer();
	}
	
	public override void OnUpdate () {
		float distance = parent.GetDistanceToPlayer ();

		if (distance >= parent.navMeshAgent.stoppingDistance + 1.0f) {
			isFlashlightOff = !parent.gameManager.flashlight.enabled;
			if (!parent.PlayerCanSeeSlenderman() || isFlashlightOff == true) {
				parent.GoToState (parent.S_SlenderNavigate);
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
