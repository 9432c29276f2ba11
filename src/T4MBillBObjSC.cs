/*
 * Holds a Renderer and a Transform, both public but hidden in the Inspector.
 */
using UnityEngine;

public class T4MBillBObjSC : MonoBehaviour {
	
	[HideInInspector]
	public Renderer Render;
	[HideInInspector]
	public Transform Transf;
}
