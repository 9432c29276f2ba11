/*
 * Spawns the Slender figure on a circle around the player. The radius comes from the parent, and
 * the point is projected onto the nav mesh. The agent is warped there and left disabled, and its
 * stopping distance is set to one eighth of the maximum spawn distance short of the spawn radius.
 * The tentacle model shows only after some pages are found. The first update moves to watching.
 */
using UnityEngine;

[System.Serializable]
public class SlenderSpawn : FSMState {
    [System.NonSerialized]
    public SlenderBasic parent;
    private float spawnDistance;
    private float stoppingDistance;
    private Vector2 randomPoint;
    private Vector3 pointOnCircle;

    public SlenderSpawn () {
	}
	
	public override void OnEnter () {
        if (parent.debugOn)
        {
            Debug.Log(string.Format("{0}: Entering", this));
        }

        parent.SetIdleAnimation();

        spawnDistance = parent.getSpawnDistance();

        // Normalizing pushes the random point out to the circle's edge, so it lies exactly
        // spawnDistance from the player horizontally.
        randomPoint = Random.insideUnitCircle.normalized * spawnDistance;

        pointOnCircle.x = randomPoint.x + parent.player.transform.position.x;
		// The height is zeroed and left to the nav-mesh sample to supply.
		pointOnCircle.y = 0;
        pointOnCircle.z = randomPoint.y + parent.player.transform.position.z;
        
        NavMeshHit hit;
        // The search covers up to 100 units in all areas (mask -1); the returned bool is not
        // checked.
        NavMesh.SamplePosition(pointOnCircle, out hit, 100.0f, -1);
		pointOnCircle = hit.position;

		parent.transform.position = pointOnCircle;
        parent.navMeshAgent.enabled = true;
        // Warp needs an enabled agent, so it is switched on just for the move and then off again.
        parent.navMeshAgent.Warp(pointOnCircle);
        parent.navMeshAgent.enabled = false;
		parent.FacePlayer();
		// For example, spawnDistance 40 and maxSpawnDist 80 give 40 − 10 = 30.
		stoppingDistance = spawnDistance - parent.gameManager.maxSpawnDist / 8f;
		Debug.Log("Spawn dist = " + spawnDistance + ", Stopping Distince = " + stoppingDistance);
        parent.navMeshAgent.stoppingDistance = stoppingDistance;

		if (parent.gameManager.getPercentPagesFound () > 0) {
			parent.tenticlesModel.SetActive (true);
		} else {
			parent.tenticlesModel.SetActive (false);
		}
    }
	
	public override void OnUpdate () {
        parent.GoToState(parent.S_SlenderWatching);
	}
	
	public override void OnExit () {
        if (parent.debugOn)
        {
			Debug.Log(string.Format ("{0}: Exiting", this));
		}
	}
}
