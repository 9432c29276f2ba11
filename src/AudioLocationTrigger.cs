/*
 * When an object tagged Player first enters the trigger, shows the localized notification through
 * the scene's GameManager if a tag is set, then plays the attached audio; played stops any repeat.
 */
using UnityEngine;

public class AudioLocationTrigger : MonoBehaviour {

	public string localizationTag;
    public bool played;

	// Use this for initialization
	void Start () {
        played = false;
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player" && played == false) {
			if (localizationTag != null) {
				var gm = (GameManager)FindObjectOfType (typeof(GameManager));
				gm.DisplayNotification (Localization.instance.Get (localizationTag));
			}
            this.audio.Play();
            played = true;
		}
	}
}
