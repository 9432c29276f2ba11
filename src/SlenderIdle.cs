/*
 * Hidden countdown state. On entry it hides the figure and sets a deadline that shortens as pages
 * are found. When the deadline passes, it shows the figure and switches to the spawn state.
 */
using UnityEngine;

[System.Serializable]
public class SlenderIdle : FSMState {
    [System.NonSerialized]
    public SlenderBasic parent;

    private float delay;
    private float timeToWait;
    float maxTimeToWait = 45f;

    public SlenderIdle () {

	}
	
	public override void OnEnter () {

        // Without a gameManager no deadline is set and timeToWait keeps its earlier value, zero on
        // first use, so the next update leaves at once.
        if (parent != null)
        {
            if (parent.debugOn)
            {
                Debug.Log(string.Format("{0}: Entering", this));
            }
            if (parent.gameManager != null)
            {
                // The wait is 45 seconds split by pages plus one: 0 pages gives 45 s, 2 gives 15
                // s, 8 gives 5 s.
                delay = maxTimeToWait / (parent.gameManager.pageCount + 1);
                Debug.Log("Time to wait = " + delay + " seconds");
                timeToWait = Time.time + delay;
                parent.SetIdleAnimation();
                parent.ShowSlenderman(false);
            }
        }
    }
	
	public override void OnUpdate () {
        if (timeToWait < Time.time)
        {
            Debug.Log("Time to wait done");
                parent.ShowSlenderman(true);
                parent.GoToState(parent.S_SlenderSpawn);
        }
    }

	
	public override void OnExit () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Exiting", this));
		}
	}
}
