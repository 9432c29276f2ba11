/*
 * Hosts a state machine for an enemy character and gives its states shared helpers. Awake finds
 * the agent, game manager and player, then registers ten states. Each state gets a back-reference
 * to this object, and the machine starts idle. The states call back here for sight tests,
 * animation, distance, spawn range and placement.
 */
using System;
using UnityEngine;

public class SlenderBasic : FSMSystem
{
    public GameManager gameManager;
    public GameObject player;
    public SlenderPaused S_SlenderPaused;
    public SlenderIdle S_SlenderIdle;
    public SlenderActive S_SlenderActive;
    public SlenderWatching S_SlenderWatching;
    public SlenderTeleport S_SlenderTeleport;
    public SlenderHold S_SlenderHold;
    public SlenderKilledPlayer S_SlenderKilledPlayer;
    public SlenderNavigate S_SlenderNavigate;
    public SlenderWait S_SlenderWait;
    public SlenderSpawn S_SlenderSpawn;
    public GameObject slendermanModel; //Must be set in inspector!
    public GameObject tenticlesModel;
    public Renderer slendermanRenderer; //Must be set in inspector!
    public AnimationClip idle;
    public AnimationClip attack;
    public AnimationClip walk;
    private GameObject terrain;
    private Ray ray;
    private RaycastHit hit;
    public NavMeshAgent navMeshAgent;

	public bool debugOn;
    private void Awake()
    {
        navMeshAgent = (NavMeshAgent)GetComponent("NavMeshAgent");
        Debug.Log("Nav Mesh Agent = " + navMeshAgent);

        gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));

        Debug.Log("gameManager = " + gameManager);
        player = GameObject.FindGameObjectWithTag("Player");

        // Every state is added and then given its parent before GoToState runs, because states
        // such as SlenderActive read parent when they enter.
        AddState(S_SlenderPaused);
        S_SlenderPaused.parent = this;
        AddState(S_SlenderIdle);
        S_SlenderIdle.parent = this;
        AddState(S_SlenderActive);
        S_SlenderActive.parent = this;
        AddState(S_SlenderWatching);
        S_SlenderWatching.parent = this;
        AddState(S_SlenderTeleport);
        S_SlenderTeleport.parent = this;
        AddState(S_SlenderHold);
        S_SlenderHold.parent = this;
        AddState(S_SlenderKilledPlayer);
        S_SlenderKilledPlayer.parent = this;
        AddState(S_SlenderNavigate);
        S_SlenderNavigate.parent = this;
        AddState(S_SlenderSpawn);
        S_SlenderSpawn.parent = this;
        AddState(S_SlenderWait);
        S_SlenderWait.parent = this;

        GoToState(S_SlenderIdle);

        SetIdleAnimation();
    }

    public void SetSlendermanIdle()
    {
        GoToState(S_SlenderIdle);
    }

    public void ShowSlenderman(bool state)
    {
        // Passing false only parks the object far below the world. Passing true does nothing, so
        // it reappears only when something moves it back, such as PlaceSlenderManOnTerrain.
        if (!state) this.transform.position = new Vector3(0, -1000, 0);
    }

    public void Paused()
    {
        GoToState(S_SlenderPaused);
    }

    public void RespawnSlenderman() {
        Debug.Log("------------------------------> RespawnSlenderman");
        GoToState(S_SlenderSpawn);
    }

    public bool SlendermanCanSeePlayer()
    {
        // Linecast returns true when any collider crosses the segment, so only a clear path from
        // player to this object counts as seeing.
        if (!Physics.Linecast(player.transform.position, transform.position))
        {
            return true;
        }

        return false;
    }

    public bool PlayerCanSeeSlenderman()
    {
        // Two tests in order: the renderer's bounds centre must lie inside a 90-degree view of the
        // main camera, then the line from the player to it must be clear.
        if (TALVOLIOUtils.isPointInSimpleFrustum90(UnityEngine.Camera.main.transform, slendermanRenderer.bounds.center))
        {
            if (!Physics.Linecast(player.transform.position, slendermanRenderer.bounds.center))
            {
                return true;
            }
        }

        return false;
    }

    public void PlaceSlenderManOnTerrain(Vector3 sourcePosition)
    {
        navMeshAgent.Warp(sourcePosition);
    }

    public void StartStatic()
    {
        gameManager.glEffects.on = true;
    }

    public void SetIdleAnimation() {
        // The check lets callers that run every update, such as SlenderActive.OnUpdate, call this
        // without restarting the cross-fade.
        if (!slendermanModel.animation.IsPlaying(idle.name)) {
            Debug.Log("Set idle animation state");
            slendermanModel.animation.CrossFade(idle.name);
        }
    }

    public void SetAttackAnimation() {
        slendermanModel.animation.CrossFade(attack.name);
    }

    public void SetWalkAnimation() {
        slendermanModel.animation.CrossFade(walk.name);
    }

    public void FacePlayer() {
        TALVOLIOUtils.TurnTowards(this.gameObject, player.transform.position);
    }

    public float GetDistanceToPlayer() {
        // Distance runs from the main camera, not from player, to the renderer's bounds centre.
        return Vector3.Distance(Camera.main.transform.position, slendermanRenderer.bounds.center);
    }

    public float getSpawnDistance() {

        // The range shrinks as pages are found. With a maximum of 50, a minimum of 10 and a value
        // of 0.4, the result is 30; at 0.9 it would be 5, so it is clamped to 10.
        return Mathf.Clamp(gameManager.maxSpawnDist - gameManager.getPercentPagesFound() * gameManager.maxSpawnDist, gameManager.minSpawnDist, gameManager.maxSpawnDist);
    }
}
