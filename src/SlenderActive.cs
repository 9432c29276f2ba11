/*
 * Runs once per update as a finite-state-machine state. It keeps the idle animation playing, moves
 * the character to a random point 20 units from the player, and then hands control to the watching
 * state. It relies on parent being set by its owner before use.
 */
using System;
using UnityEngine;

[Serializable]
public class SlenderActive : FSMState
{
    [NonSerialized]
    public SlenderBasic parent;

    public override void OnEnter()
    {
        if (parent.debugOn)
        {
            Debug.Log(String.Format("{0}: Entering", this));
        }
    }

    public override void OnUpdate()
    {
        parent.SetIdleAnimation();
        SpawnAroundPlayer();
        // Moving on straight away means the spawn happens only on the first update after entering
        // this state.
        parent.GoToState(parent.S_SlenderWatching);
    }

    public override void OnExit()
    {
        if (parent.debugOn)
        {
            Debug.Log(String.Format("{0}: Exiting", this));
        }
    }

    public void SpawnAroundPlayer()
    {
        Vector3 randomSpot = SlenderActive.GetRandomPoint(parent.player.transform, 20);
        parent.PlaceSlenderManOnTerrain(randomSpot);
    }

    //Only supports flat terrain
    public static Vector3 GetRandomPoint(Transform xform, float distance)
	{
		// Normalizing moves the point onto the circle's edge, so it lies exactly distance away from
		// xform in XZ.
		Vector2 pt = UnityEngine.Random.insideUnitCircle.normalized * distance;
		Vector3 pt2;

		// Example: a player at x 10, z 5 with a unit direction of (0.6, 0.8) scaled to (12, 16)
		// gives (22, 1, 21); y is always fixed at 1.
		pt2.x = xform.position.x + pt.x;
		pt2.y = 1;
		pt2.z = xform.position.z + pt.y;

		return pt2;
	}
}
