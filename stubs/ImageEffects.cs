// Plain stand-ins for the engine's image effects GrayscaleEffect and Vignetting: an image effect
// needs a renderer, which there is none of here, so these only stand on the camera.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour { }
public class Vignetting : MonoBehaviour { }
