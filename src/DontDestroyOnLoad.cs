using UnityEngine;

/// <summary>
/// The call resolves to the inherited Object.DontDestroyOnLoad; it applies from Start, not Awake.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour {
    // Use this for initialization
    void Start () {
        DontDestroyOnLoad(this);
    }
}
