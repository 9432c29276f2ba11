/*
 * After the camera renders, draws two blink bars at the bottom and top of the screen, then a
 * rectangular line frame inset from the screen edges. All of it uses 0..1 orthographic space, so
 * it follows any screen size. Bar height comes from SetBlinkFactor and the frame corners from
 * inset.
 */
using UnityEngine;

public class GLScreenBorder : MonoBehaviour
{

    public Material borderMaterial;
    public Color borderColor;
    public Material blinkMaterial;

    public float inset = 0.1f;

    float blinkFactor;

    public float y1;
    public float y2;

    // Use this for initialization
    Vector3 p1, p2, p3, p4;
    void Start()
    {
        // Corners are fixed once here, going counter-clockwise from the bottom left, so changing
        // inset later does not move the frame; inset 0.1 spans 0.1 to 0.9 on both axes.
        p1 = new Vector3(inset, inset, 0);
        p2 = new Vector3(1f - inset, inset, 0);
        p3 = new Vector3(1f - inset, 1f - inset, 0);
        p4 = new Vector3(inset, 1f - inset, 0);
        SetBlinkFactor(.4f);
    }

    /// <summary>
    /// factor is the total height the two bars cover: 0.4 gives y1 0.2 and y2 0.8.
    /// </summary>
    public void SetBlinkFactor(float factor)
    {
        blinkFactor = factor;
        y1 = blinkFactor / 2f;
        y2 = 1 - blinkFactor / 2f;
    }

    void OnPostRender()
    {
        if (!borderMaterial)
        {
            Debug.LogError("Please Assign a border material in the inspector");
            return;
        }

        if (!blinkMaterial)
        {
            Debug.LogError("Please Assign a border material in the inspector");
                return;
        }


        GL.PushMatrix();
   
        GL.LoadOrtho();

        // A factor of zero or less draws no bars.
        if (blinkFactor > 0)
        {
            blinkMaterial.SetPass(0);
            GL.Begin(GL.QUADS);
            
            GL.Vertex3(0f, 0f, 0f);
            GL.Vertex3(0f, y1, 0f);
            GL.Vertex3(1f, y1, 0f);
            GL.Vertex3(1f, 0f, 0f);

            GL.Vertex3(0f, 1f, 0f);
            GL.Vertex3(1f, 1f, 0f);
            GL.Vertex3(1f, y2, 0f);
            GL.Vertex3(0f, y2, 0f);

            GL.End();
        }


        borderMaterial.SetPass(0);
        // GL.LINES joins vertices in pairs, so each corner is repeated to close the four sides.
        GL.Begin(GL.LINES);

        GL.Color(borderColor);
        GL.Vertex(p1);
        GL.Vertex(p2);
        GL.Vertex(p2);
        GL.Vertex(p3);
        GL.Vertex(p3);
        GL.Vertex(p4);
        GL.Vertex(p4);
        GL.Vertex(p1);
            
        GL.End();

        GL.PopMatrix();
    }
}
