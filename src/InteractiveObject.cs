using UnityEngine;

/// <summary>
/// Base for objects the player can interact with; the cursor defaults to Use unless overridden.
/// </summary>
public class InteractiveObject : MonoBehaviour {

	public string localizeTag;
	
	public enum Cursor { Pickup, Use };

	private Cursor cursor;

	public virtual string getLocalizeTag() {
		return localizeTag;
	}

	public virtual Cursor getCursor() {
		return Cursor.Use;
	}

	// Called when the player has interacted with the object
	public virtual void Interact(GameObject gameObject) {
		// base.gameObject names this object, since the parameter hides it.
		Debug.Log (gameObject.name + " is interactiving with " + base.gameObject.name);
	}
}
