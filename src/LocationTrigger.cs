/*
 * On the Player's first entry, logs the tag and its localized text and shows that text through the
 * scene's GameManager; played then blocks any repeat.
 */
using UnityEngine;

public class LocationTrigger : MonoBehaviour {

	public string localizationTag;
	public bool played;

	// Use this for initialization
	void Start () {
        played = false;
	}

	void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Player" && played == false)
        {
			Debug.Log("LocationTrigger " + localizationTag);
			Debug.Log(Localization.instance.Get(localizationTag));
			var gm = (GameManager) FindObjectOfType(typeof(GameManager));
			gm.DisplayNotification(Localization.instance.Get(localizationTag));
			played = true;
		}
	}
}
