/*
 * Caps the frame rate at 30 on Awake and records the starting screen size in Start.
 * ToggleResolution then switches full screen between that size and half of it.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public bool useLowResolution;
    private Vector2 orgResolution;

    public void Awake()
    {
        Debug.Log("Awake");
        Application.targetFrameRate = 30;
    }

    // Use this for initialization
    public void Start()
    {
        orgResolution.x = Screen.width;
        orgResolution.y = Screen.height;
    }
    
    public void ToggleResolution()
    {
        
        useLowResolution = !useLowResolution;
        Debug.Log(useLowResolution);
        if (!useLowResolution)
        {
            Screen.SetResolution((int)orgResolution.x, (int)orgResolution.y, true);
        }
        else
        {
            // Integer halving turns 1920x1080 into 960x540, and odd sizes round down.
            Screen.SetResolution((int)orgResolution.x / 2, (int)orgResolution.y / 2, true);
            useLowResolution = true;
        }
    }
}
