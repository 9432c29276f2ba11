// Replacement for the path-finding package's Navigator, as SimpleFollow uses it: it walks its
// object straight toward Target.
using UnityEngine;

public class Navigator : MonoBehaviour
{
	const float Speed = 2;
	public Transform Target;

	void Update()
	{
		if (Target != null) transform.position = Vector3.MoveTowards(transform.position, Target.position, Speed * Time.deltaTime);
	}
}
