using UnityEngine;

public class AudioIgnorePause : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Keeps this source playing while AudioListener.pause is true.
        audio.ignoreListenerPause = true;
    }
}
