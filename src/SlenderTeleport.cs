/*
 * Jump state that acts on its first update. It plays the teleport sound, moves the figure halfway
 * toward the player on the terrain and turns it to face them on the level. It then switches to
 * watching and triggers the game manager's blink.
 */
using UnityEngine;

[System.Serializable]
public class SlenderTeleport : FSMState {
	[System.NonSerialized]
	public SlenderBasic parent;
	private Vector3 pt;
	private Vector3 newPt;
	
	public SlenderTeleport () {
	}
	
	public override void OnEnter () {
        if (parent.debugOn)
        {
            Debug.Log(string.Format("{0}: Entering", this));
        }
        parent.SetIdleAnimation();
    }
	
	public override void OnUpdate () {
        AudioSource.PlayClipAtPoint(parent.gameManager.teleportSound, parent.transform.position, 2f);

		// This takes the midpoint: a figure 30 units from the player lands 15 units away.
		pt = Vector3.Lerp( parent.gameObject.transform.position, parent.player.transform.position, 0.5f);
		parent.PlaceSlenderManOnTerrain( pt );
		
		Vector3 targetPos = parent.player.transform.position;
		// The look target is levelled to the figure's height so it turns only about the vertical
		// axis.
		targetPos.y = parent.gameObject.transform.position.y;
		parent.transform.LookAt(targetPos);
		parent.GoToState(parent.S_SlenderWatching);
        parent.gameManager.Blink();
    }
	
	public override void OnExit () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Exiting", this));
		}
	}
}
