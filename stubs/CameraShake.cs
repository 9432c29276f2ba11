// Replacement for the CameraShake package: Shake() makes the main camera jitter by small random
// offsets for a moment, then puts it back.
using UnityEngine;

namespace ThinksquirrelSoftware.Utilities
{
	public class CameraShake : MonoBehaviour
	{
		const float Duration = 0.5f, Amount = 0.1f;
		Vector3 home;
		float until;

		public static void Shake()
		{
			Camera cam = Camera.main;
			if (cam == null) return;
			CameraShake shake = cam.gameObject.AddComponent<CameraShake>();
			shake.home = cam.transform.localPosition;
			shake.until = Time.time + Duration;
		}

		void Update()
		{
			if (Time.time < until)
			{
				transform.localPosition = home + new Vector3(Random.Range(-Amount, Amount), Random.Range(-Amount, Amount), 0);
				return;
			}
			transform.localPosition = home;
			Destroy(this);
		}
	}
}
