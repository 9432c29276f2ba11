using UnityEngine;

public class RotateObject : MonoBehaviour {
	
	public Vector3 direction;
	public float speed;
	
	// Update is called once per frame
	void Update () {
		// direction times speed is degrees per second, independent of frame rate.
		transform.Rotate(direction * Time.deltaTime * speed);
	}
}
