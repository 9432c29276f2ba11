/*
 * Interacting plays the attached audio when it is not playing and pauses it while it plays.
 */
using UnityEngine;

public class AudioPlayer : InteractiveObject {
	public override void Interact(GameObject gameObject) {
        Debug.Log(this.audio.isPlaying);
        if (this.audio.isPlaying == false)
        {
            this.audio.Play();
        }
        else
        {
            this.audio.Pause();
        }
	}
}
