/*
 * SetRain scales particle emission and picks a rain clip by strength, and RandomRain applies a
 * random strength.
 */
using UnityEngine;

public class WeatherGenerator : MonoBehaviour {

	public AudioClip[] rainAudioClips;

	public float maxEmissionRate;

	void Start () {
	
	}

	// value[0..1]
	void SetRain(float value) {
		particleSystem.emissionRate = maxEmissionRate * value;
		// maxEmissionRate cancels out: with three clips, 0.5 gives int(1.5) = 1, and 1 gives 3,
		// which is clamped to index 2.
		int audioClipIndex = (int)(rainAudioClips.Length * (maxEmissionRate * value / maxEmissionRate));
		audioClipIndex = Mathf.Min(audioClipIndex, rainAudioClips.Length - 1);
		this.audio.clip = rainAudioClips [audioClipIndex];
		this.audio.Play ();
	}

	public void RandomRain() {
		SetRain (UnityEngine.Random.Range(0f,1f));
	}
}
