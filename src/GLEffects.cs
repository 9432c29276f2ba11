 /*
  * After each camera render, while on, draws a full-screen quad of static texture and plays a
  * looping static sound. Each frame the texture shifts to a random horizontal offset and creeps
  * upward, and the volume jitters between half and all of intensity. When off, the sound stops and
  * nothing is drawn.
  */
 using UnityEngine;

public class GLEffects : MonoBehaviour {

    public bool on;
    public float intensity;
    public float jitteredIntensity;
    public Material staticMaterial;
    public Material blinkMaterial;
    public AudioClip staticSound;
    public Color staticColor;

    Vector2 offset = new Vector2();

    float texCoordWidth;
    float scanLine = 0;
    
	// Use this for initialization
	void Start () {
        Debug.Log("OnStart");
        this.audio.clip = staticSound;
        this.audio.loop = true;
        // The aspect ratio sets the horizontal texture repeat so the static is not stretched; a
        // 1920x1080 screen gives about 1.78.
        texCoordWidth = (float)Screen.width / (float)Screen.height;
	}

    void OnPostRender()
    {
        // Clamping writes back to the field, so intensity set above 1 stays at 1 from then on.
        if (intensity > 1f)
            intensity = 1f;

       // For intensity 0.8, this picks a value between 0.4 and 0.8 each frame.
       jitteredIntensity = Random.Range(intensity / 2f, intensity);

        if(!on)
        {
            if (audio.isPlaying)
                audio.Stop();
            return;
        }
        else
        {
            if (!audio.isPlaying)
            {
                audio.Play();
                // A sound that has just started gets a third of the jittered volume, which the
                // line below replaces in the same frame once both materials are assigned.
                audio.volume = jitteredIntensity / 3;
            }
        }

        if (!staticMaterial)
        {
            Debug.LogError("Please Assign a static material on the inspector");
            return;
        }

        if (!blinkMaterial)
        {
            Debug.LogError("Please Assign a blink material on the inspector");
            return;
        }

        audio.volume = jitteredIntensity;

        // Only an exact zero, as with intensity 0, skips drawing; the sound keeps playing, silent.
        if (jitteredIntensity == 0f)
            return;
       
        GL.PushMatrix();

        // A random horizontal offset gives the flicker, and scanLine moves the texture up by 0.001
        // per rendered frame.
        offset.x = Random.Range(0f, 1f);
        offset.y = scanLine; // set initial screen blick coordinate
        scanLine += 0.001f;
        staticMaterial.SetTextureOffset("_MainTex", offset);
        staticMaterial.SetPass(0);


        GL.LoadOrtho();
        GL.Begin(GL.QUADS);

        // Alpha follows the clamped intensity rather than the jittered value.
        staticColor.a = intensity;
        GL.Color(staticColor);

        GL.TexCoord2(0, 0);
        GL.Vertex3(0f, 0f, 0f);
        GL.TexCoord2(0, 1);
        GL.Vertex3(0f, 1f, 0f);
        GL.TexCoord2(texCoordWidth, 1);
        GL.Vertex3(1f, 1f, 0f);
        GL.TexCoord2(texCoordWidth, 0);
        GL.Vertex3(1f, 0f, 0f);

        GL.End();
        GL.PopMatrix();
    }
}
