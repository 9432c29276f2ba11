/*
 * On start, gives the main camera background and linear fog one colour, with fog running from 10
 * units to 80% of the far clip plane.
 */
using UnityEngine;

public class FogControl : MonoBehaviour {

	public Color fogColor;

	void Start() {
		Camera.main.backgroundColor = fogColor;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogStartDistance = 10;
		RenderSettings.fogEndDistance = Camera.main.farClipPlane * 0.8f;
	}
}
