/*
 * After movement each frame, keeps this object centred on the main camera.
 */
using UnityEngine;

public class SkyBox : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    void LateUpdate()
    {
        gameObject.transform.position = Camera.main.transform.position;
    }
}
