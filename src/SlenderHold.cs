/*
 * Slender state for a caught player. On entry it tells the game manager the player is held, starts
 * the attack animation and plays the held sound at the figure. Each frame it pins the figure two
 * units in front of the player, facing them. Once the game state reads PlayerLost, it hands off to
 * the paused state.
 */
using UnityEngine;

[System.Serializable]
public class SlenderHold : FSMState {
	[System.NonSerialized]
	public SlenderBasic parent;

	public SlenderHold () {

	}
	
	public override void OnEnter () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Entering", this));
		}
        Debug.Log("PLAYER IS HELD BY SLENDER MAN ---------------------------------------");
        parent.gameManager.PlayerIsHeld();
        parent.SetAttackAnimation();
        AudioSource.PlayClipAtPoint(parent.gameManager.heldSound, parent.transform.position);
    }
	
	public override void OnUpdate () {
        PlaceSlender();
	}

    public override void OnFixedUpdate()
    {
        if (parent.gameManager.gameState == GameManager.GameState.PlayerLost)
        {
            parent.GoToState(parent.S_SlenderPaused);
        }
    }

    public void PlaceSlender()
    {
        Vector3 outPt;
        // The target is two world units ahead along the player's facing direction; only its x and
        // z survive, because PlaceObject drops it onto the terrain.
        Vector3 pt = parent.player.transform.position + parent.player.transform.forward * 2.0f;
        // PlaceObject casts straight down from y 1000. On a miss, outPt is this point unchanged,
        // so the figure keeps the player's height.
        TALVOLIOUtils.PlaceObject(GameObject.FindGameObjectWithTag("Terrain"), pt, out outPt);
        parent.transform.position = outPt;
        TALVOLIOUtils.TurnTowards(parent.gameObject, parent.player.transform.position);
    }

	public override void OnExit () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Exiting", this));
		}
	}
}
