using UnityEngine;


public class Flashlight : MonoBehaviour {
    public GameObject target; //Assign the object you want to follow on the inspector.
    public CharacterController characterController;
    public float speed;
    public float pointDownSpeedThreshold = 1;

    void Start() {
        speed = 0;
    }

    void Update() {

    }

    /// <summary>
    /// Copies the target's pose in LateUpdate, so it follows wherever the target moved during
    /// Update this frame.
    /// </summary>
    void LateUpdate() {
        if (target != null) {
            transform.position = target.transform.position;
            transform.rotation = target.transform.rotation;
            
        }
    }
}
