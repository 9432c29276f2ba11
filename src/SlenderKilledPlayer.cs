/*
 * Terminal state after the player is killed. It moves nowhere and does nothing but log, on every
 * update while debugOn is set.
 */
using UnityEngine;

[System.Serializable]
public class SlenderKilledPlayer : FSMState {
	[System.NonSerialized]
	public SlenderBasic parent;

	public SlenderKilledPlayer () {

	}
	
	public override void OnEnter () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Entering", this));
		}
    }
	
	public override void OnUpdate () {
        if (parent.debugOn)
            {
			Debug.Log("SlenderKilledPlayer");
		}
	}

	
	public override void OnExit () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Exiting", this));
		}
	}
}
