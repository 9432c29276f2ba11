/*
 * Inert state reached through TimmyBasic.Paused. It only logs on entry and exit; Active returns
 * Timmy to idle.
 */
using UnityEngine;

[System.Serializable]
public class TimmyPaused : FSMState {
	[System.NonSerialized]
	public TimmyBasic parent;
	
	public TimmyPaused () {
	}
	
	public override void OnEnter () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Entering", this));
		}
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
