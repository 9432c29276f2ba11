/*
 * A page uses the pickup cursor, and interacting sends InteractWithPage, with the page's own
 * GameObject, to the interacting object.
 */
using UnityEngine;

public class Page : InteractiveObject {
	public override Cursor getCursor() {
		return Cursor.Pickup;
	}

	public override void Interact(GameObject gameObject) {
		Debug.Log (gameObject.name + " is interactiving with " + base.gameObject.name);

		gameObject.SendMessage("InteractWithPage",base.gameObject,SendMessageOptions.DontRequireReceiver);
	} 
}
