using UnityEngine;

public class MainTitlesController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// NGUI sends OnClick to this object's collider; this loads the scene named Main.
	/// </summary>
	void OnClick() { 

		Debug.Log("OnClick");
		Application.LoadLevel ("Main");
	}
}
