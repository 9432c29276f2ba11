/*
 * Frozen state, entered from the held state once the player has lost. It switches to the idle
 * animation on entry and does nothing per frame.
 */
using UnityEngine;

[System.Serializable]
public class SlenderPaused : FSMState {
	[System.NonSerialized]
	public SlenderBasic parent;
	
	public SlenderPaused () {
	}
	
	public override void OnEnter () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Entering", this));
		}
        parent.SetIdleAnimation();
    }
	
	public override void OnUpdate () {
	}
	
	public override void OnExit () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Exiting", this));
		}
    }
}
