using UnityEngine;

/// <summary>
/// Drag this to the object
/// you want to follow the main 
/// camera's position
/// </summary>
public class SimpleFollow : MonoBehaviour {
	
	private Navigator nav;
	
/* ####
 * #### standard Unity events follow here
 * ####
 * */
	void Awake () {
		// Requires a Navigator on this object; FixedUpdate uses it without a null check.
		nav = (Navigator)GetComponent(typeof(Navigator));
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	void FixedUpdate () {
		
		// Rechecked each step, so a new main camera becomes the target.
		if (nav.Target != Camera.main.transform)
			nav.Target = Camera.main.transform;
	}
}
