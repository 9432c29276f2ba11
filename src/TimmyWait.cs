/*
 * Waiting state. It plays idle and turns to face the player every physics step. Every 31st step it
 * resumes the chase once the player is more than 10 units away.
 */
using System;
using UnityEngine;

[Serializable]
public class TimmyWait : FSMState
{
	[NonSerialized]
	public TimmyBasic parent;
	
	private int 	cnt;
	private bool	canSeePlayer;
	private float	dist;
	private int		ticks = 30;	// update upon raycast every 30 frames
	
	public TimmyWait ()
	{
	}

    public override void OnEnter()
    {
        if (parent.debugOn)
        {
            Debug.Log(string.Format("{0}: Entering", this));
        }
        parent.getAnimation().CrossFade("idle");
    }

    public override void OnFixedUpdate()
    {
        // The turn runs every step, not just on the checks, so Timmy tracks the player smoothly.
        TALVOLIOUtils.TurnTowards(parent.gameObject, parent.getPlayer().transform.position);

        if (++cnt > ticks)
        {
            // cnt is zeroed before any hand-off, so a later visit starts a full 31-step count.
            cnt = 0;

            dist = Vector3.Distance(parent.transform.position, parent.getPlayer().transform.position);
            // This uses the same 10-unit radius that makes TimmyIdle start a chase.
            if (dist > 10f)
            {
                parent.GoToState(parent.S_TimmyNavigate);
            }
        }
    }

    public override void OnExit()
    {
        if (parent.debugOn)
        {
            Debug.Log(string.Format("{0}: Exiting", this));
        }
    }
}
