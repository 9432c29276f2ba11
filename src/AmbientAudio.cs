using UnityEngine;

/// <summary>
/// Needs an AudioSource on the object and plays it when the scene starts.
/// </summary>
public class AmbientAudio : MonoBehaviour {
	// Use this for initialization
	void Start () {
		audio.Play();
	}
}
