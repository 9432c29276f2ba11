/*
 * First-person controller driven by on-screen controls: a free pad gives strafe and forward input,
 * one swipe area gives look while walking, and a second swipe area gives look plus sprint while
 * pressed. Each frame it either moves, yaws the body and pitches the camera mount, or, with
 * acceptInput off, applies only gravity and pitch. A sprint meter fills while the second area is
 * released and drains while running, clamped between 0.001 and 1. Camera pitch is held between the
 * min and max limits that ResetCamera captures.
 */
using UnityEngine;

public class TALVOLIOFirstPersonControl : MonoBehaviour {  
    public float sensativity;
    public Transform cameraMount;
    public Transform flashlightMount;
    public SwipeLook swipeLook;
    public SwipeLook fireSwipeLook;
	public FreePad freePad;

    /// <summary>
    /// When false, Update takes the Held path: no walking or turning, only gravity and camera
    /// pitch.
    /// </summary>
    public bool acceptInput;
    public float walkSpeed;
    public float runSpeed;
    public float leftRightRotationSpeed;
    public float upDownRotationSpeed;
    public float speed;

    private Transform thisTransform;
	public CharacterController controller;
    private Vector3 inputVector;
    public Vector3 movement;
	private Vector2 absJoyPos;

    private float leftRightRotation;
    public float upDownRotation;
    private bool wobble;
	public float lrRotationVelocity;
	public float lrRotationDecay;
	public float udRotationVelocity;
	public float udRotationDecay;

    public bool isRunning;
    public bool wasRunning;
    /// <summary>
    /// The sprint meter, kept in 0.001 to 1. sprintDec is added, so the meter drains only if
    /// sprintDec is negative.
    /// </summary>
    public float sprintValue;
    public float sprintInc;
    public float sprintDec;

    public float nextSound;
    public float soundDelay;
    private Transform cameraTransform;

    public Quaternion axisRotation;
    public Quaternion minQuaternion;
    public Quaternion maxQuaternion;
    public float min;
    public float max;
    public float range;

    public Quaternion localRotation;
    public float angleFromMin;
    public float angleFromMax;
    /// <summary>
    /// Caps the pitch change applied in one frame, in degrees each way.
    /// </summary>
    public float upDnLimit;

    private float minSprintValue = 0.001f;
    private float maxSprintValue = 1.0f;

    // Use this for initialization
    void Start () {
        thisTransform = GetComponent<Transform>();
		controller = GetComponent<CharacterController>();
        acceptInput = true;
		lrRotationVelocity = 0.0f;
		udRotationVelocity = 0.0f;
        isRunning = false;
        wasRunning = false;
        Debug.Log ("IP Address = " + Network.player.ipAddress);
        sprintValue = 0;
        nextSound = 0;
        // Start calls ResetCamera last, after the inspector values min and max are already in
        // place.
        ResetCamera();
    }

    public void ResetCamera () {
        // The mount's world rotation is zeroed first. The pitch limits become x-axis rotations
        // offset from the resulting local pitch, and RotateCamera compares against them, so call
        // this again after changing min or max.
        cameraMount.rotation = Quaternion.identity;
        axisRotation = Quaternion.AngleAxis(cameraMount.localRotation.eulerAngles[0], Vector3.right);
        minQuaternion = axisRotation * Quaternion.AngleAxis(min, Vector3.right);
        maxQuaternion = axisRotation * Quaternion.AngleAxis(max, Vector3.right);
        // For example, min −60 and max 60 give 120. A pitch inside the limits is never more than
        // range degrees from either end.
        range = max - min;
    }

    // Update is called once per frame
    void Update () {
        if (acceptInput == false) {
            Held();
        } else {
            Move();
        }
	}

    private void Held () {

        // While held, only pitch is taken from input; yaw and movement are ignored.
        if (fireSwipeLook.isPressed)
        {

            upDownRotation = fireSwipeLook.upDownRotation;
        }
        else
        {
            upDownRotation = swipeLook.upDownRotation;
        }

        // Gravity alone, turned into a per-frame displacement.
        movement = Vector3.zero;
        movement += Physics.gravity;
        movement *= Time.deltaTime;
        controller.Move (movement);
        RotateCamera();
    }

    private void Move () {
        // The pad's left value is negated to become local x; there is no vertical input.
        inputVector.x = -freePad.left;
        inputVector.y = 0;
        inputVector.z = freePad.forward;

        // This converts local input into a world direction using the body's current yaw.
        movement = thisTransform.TransformDirection(inputVector);

        if (fireSwipeLook.isPressed)  // you are holding
        {

            leftRightRotation = fireSwipeLook.leftRightRotation;
            upDownRotation = fireSwipeLook.upDownRotation;

			// Running lasts only while the meter is above its floor. Once it drains to 0.001,
			// speed falls back to walking even while pressed.
			if(sprintValue > minSprintValue) {
				speed = runSpeed;
				isRunning = true;
                sprintValue += (sprintDec * Time.deltaTime);
            }
			else {
				speed = walkSpeed;
				isRunning = false;
			}
				
		} else {
			leftRightRotation = swipeLook.leftRightRotation;
			upDownRotation = swipeLook.upDownRotation;
			speed = walkSpeed;
			isRunning = false;
            // Releasing the second area refills the meter: with sprintInc 0.5, an empty meter
            // fills in about 2 seconds.
            sprintValue += (sprintInc * Time.deltaTime);
        }
        if (sprintValue < minSprintValue)  sprintValue = minSprintValue;
        if (sprintValue > maxSprintValue) sprintValue = maxSprintValue;

        // This is edge detection, so a sound is requested only on the frame running starts or
        // stops.
        if (isRunning && !wasRunning) {
            PlayActionSound("Run");
        }
        else if (!isRunning && wasRunning) {
            PlayActionSound("Rest");
        }
        wasRunning = isRunning;
        // Gravity is added after the speed scaling, so its pull is the same when walking or
        // running; the sum then becomes a per-frame displacement.
        movement *= speed;
        movement += Physics.gravity;
        movement *= Time.deltaTime;
        controller.Move(movement);
		// Yaw turns the whole body about world up, at twice the sensitivity.
		thisTransform.Rotate(0.0f, leftRightRotation * (2.0f * sensativity), 0.0f, Space.World);
        RotateCamera();
    }

    private void RotateCamera () {
        // Example: upDownRotation 3 with sensativity 0.5 gives −3 degrees, then the step is
        // clamped to ±upDnLimit.
        float upDn = -upDownRotation * (2.0f * sensativity);
        upDn = Mathf.Clamp(upDn, -upDnLimit, upDnLimit);
        cameraMount.Rotate(upDn, 0, 0);
        localRotation = cameraMount.localRotation;
        axisRotation = Quaternion.AngleAxis(localRotation.eulerAngles[0], Vector3.right);
        // Inside the limits, both angles are at most range. Past one end, the angle to the other
        // end exceeds range.
        angleFromMin = Quaternion.Angle(axisRotation, minQuaternion);
        angleFromMax = Quaternion.Angle(axisRotation, maxQuaternion);
        if (angleFromMin <= range && angleFromMax <= range)
        {
        }
        else
        {
            Vector3 euler = localRotation.eulerAngles;
            // The pitch snaps to the nearer limit: being farther from min means it passed max.
            if (angleFromMin > angleFromMax)
            {
                euler[0] = maxQuaternion.eulerAngles[0];
            }
            else
            {
                euler[0] = minQuaternion.eulerAngles[0];
            }
            cameraMount.localEulerAngles = euler;
        }
    }

    private void PlayActionSound (string name) {
        // Throttles requests so at most one passes per soundDelay seconds; currently it only logs
        // the name.
        if (Time.time > nextSound) {
            nextSound = Time.time + soundDelay;
            Debug.Log("Play sound " + name);
        }
    }

	private void LateUpdate () {
    }

    /// <summary>
    /// Aims the mount straight at a point; if that pitch lies outside the limits, the next
    /// RotateCamera snaps it back.
    /// </summary>
    public void LookUpAtSlenderman(Vector3 pt) {
        cameraMount.LookAt(pt);
    }
}
