/*
 * After the camera renders, draws two black bars across the bottom and top of the screen in 0..1
 * orthographic space, each covering half the factor.
 */
using UnityEngine;

public class GLBlink : MonoBehaviour {

    public Material mat;
    float y1;
    float y2;

	// Use this for initialization
	void Start () {
        SetFactor(0.3f);
	}

    /// <summary>
    /// With factor 0.3, y1 is 0.15 and y2 is 0.85, so each bar covers 15% of the screen height.
    /// </summary>
    void SetFactor(float factor)
    {
        y1 = factor / 2f;
        y2 = 1 - factor / 2f;
    }

    void OnPostRender()
    {
        if (!mat)
        {
            Debug.LogError("Please Assign a material on the inspector");
            return;
        }
       
        GL.PushMatrix();
        mat.SetPass(0);
        GL.LoadOrtho();
        
        GL.Begin(GL.QUADS);
        GL.Color(Color.black);
        GL.Vertex3(0f, 0f, 0f);
        GL.Vertex3(0f, y1, 0f);
        GL.Vertex3(1f, y1, 0f);
        GL.Vertex3(1f, 0f, 0f);

        GL.Vertex3(0f, 1f, 0f);
        GL.Vertex3(1f, 1f, 0f);
        GL.Vertex3(1f, y2, 0f);
        GL.Vertex3(0f, y2, 0f);
        
        GL.End();
        GL.PopMatrix();
    }
}
