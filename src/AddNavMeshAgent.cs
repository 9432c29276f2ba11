using UnityEngine;

/// <summary>
/// The agent exists only from Start on, so Awake code on this object won't find it.
/// </summary>
public class AddNavMeshAgent : MonoBehaviour {
	public float someValue;
	// Use this for initialization
	void Start () {
		gameObject.AddComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void OnDeserialized() {
		
	}
	
	void OnSerializing() {
		
	}
}
