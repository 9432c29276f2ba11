/*
 * Plays a random footstep clip each time the object has travelled more than metersPerStep,
 * choosing grass or hard sounds by the tag of whatever lies below.
 */
using UnityEngine;

public class FootstepController : MonoBehaviour {
   public float metersPerStep = 1.5f;
    public float grassVolume;
    public AudioClip[] grassFootsteps;
    public float hardVolume;
    public AudioClip[] hardFootsteps;
    private float delta;
    private int grassFootstepNum;
    private int hardFootstepNum;
    private Vector3 lastPosition;
    private RaycastHit hit;

    void Start () {
       delta = 0;
       lastPosition = transform.position;
       grassFootstepNum = grassFootsteps.Length;
       hardFootstepNum = hardFootsteps.Length;
    }
 
 
    void FixedUpdate () {
       delta += Vector3.Distance(transform.position, lastPosition);
       lastPosition = transform.position;
 
 
       // Distance accumulates each physics step, and any overshoot is discarded when delta resets.
       if (delta > metersPerStep) {
           delta = 0;
 
 
           // If the downward ray hits nothing, the step is silent but its distance is still used
           // up.
           if (Physics.Raycast(transform.position, -Vector3.up, out hit)) {
              if (hit.collider.gameObject.tag == "Terrain") {
                 if (grassFootstepNum > 0) {
                    // Integer Random.Range excludes its upper bound, so the index stays valid;
                    // volume becomes 0.2 to 1 times grassVolume.
                    audio.PlayOneShot(grassFootsteps[Random.Range(0, grassFootstepNum)], Random.Range(.2f,1) * grassVolume);
                 }
              }
              else { // step on hard ground
                 if (hardFootstepNum > 0) {
                    audio.PlayOneShot(hardFootsteps[Random.Range(0, hardFootstepNum)], Random.Range(.2f,1) * hardVolume);
                 }
              }
           }
       }
    }
}
