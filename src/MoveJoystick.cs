using UnityEngine;


public class MoveJoystick : MonoBehaviour {

	public UIRoot uiRoot;
	public CharacterController controller;

	public float speed;

	private Vector3 rotation;

	private float angle;

	private Vector3 directionVector;

	private float directionLength;
 
	/// <summary>
	/// Joystick x strafes and y moves forward, rotated into the controller's facing.
	/// </summary>
	private void OnJoystick (Vector2 delta)
	{
		directionVector.x = delta.x;
		directionVector.y = 0;
		directionVector.z = delta.y;

		if (directionVector != Vector3.zero) {
			// Get the length of the directon vector and then normalize it
			// Dividing by the length is cheaper than normalizing when we already have the length anyway
			directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;
			
			// Multiply the normalized direction vector by the length
			directionVector = directionVector * directionLength;

			Debug.Log(directionVector);
		}
		// Displacement is delta times speed per message, not scaled by frame time.
		controller.Move (controller.transform.rotation * (directionVector * speed));
	}

}
