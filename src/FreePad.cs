/*
 * Floating NGUI joystick: a press shows the pad and knob centred where the touch meets this
 * object's plane, and dragging moves the knob within a radius of that centre. The knob's offset
 * from the centre becomes left and forward, each between -1 and 1 once clamped. Update counts
 * frames and LateUpdate re-applies the last offset once per frame while held, so the outputs hold
 * steady between drag events. Release hides the pad and zeroes both outputs.
 */
using UnityEngine;

public class FreePad : MonoBehaviour
{
    public UIRoot uiRoot;
    public UISprite backgroundPad;
    public UISprite knob;
    public float pixelDensity;

    private Plane plane;
    private Vector3 pos;
    private Vector3 backgroundCenter;
    private float backgroundRadius;
    private float knobRadius;
    private float backgroundRadiusSqr;
    private Vector3 prevPos = Vector3.zero;

    private int cntFrame;
    private int cntFramePressed;
    private bool isPressed;


    public float forward;
    public float left;
    public float speed = 1f;


    // Use this for initialization
    void Start()
    {
        if (!backgroundPad)
        {
            Debug.LogError("BackgroundPad not set!");
        }
        if (!knob)
        {
            Debug.LogError("Knob not set!");
        }
        plane = new Plane(transform.forward, transform.position);
        NGUITools.SetActive(backgroundPad.gameObject, false);
        NGUITools.SetActive(knob.gameObject, false);
        knobRadius = knob.transform.localScale.x / 2;
        // Travel radius is the pad's half-width less the knob's, so the knob edge stays inside the
        // pad; a pad of 200 and a knob of 60 give 100 - 30 = 70.
        backgroundRadius = backgroundPad.transform.localScale.x / 2 - knobRadius;
        backgroundRadiusSqr = backgroundRadius * backgroundRadius;
        pixelDensity = (float)(uiRoot.manualHeight) / Screen.height; // ~ desiredHight / Screen.height
    }

    // Update is called once per frame
    void Update()
    {
        cntFrame++;
    }

    void LateUpdate()
    {
        // cntFramePressed only catches up to cntFrame here, so while held this runs once each
        // frame.
        if (isPressed && cntFramePressed < cntFrame)
        {
            UpdatePosition(prevPos);
            cntFramePressed = cntFrame;
        }
    }

    void OnPress(bool pressed)
    {
        isPressed = pressed;
        NGUITools.SetActive(backgroundPad.gameObject, pressed);
        NGUITools.SetActive(knob.gameObject, pressed);
        if (pressed)
        {
            // Clearing prevPos stops the previous touch's offset from being re-applied before this
            // touch's first drag.
            prevPos = Vector3.zero;
            pos = CalcPosition();
            backgroundCenter = pos;
            backgroundPad.transform.localPosition = pos;
            knob.transform.localPosition = pos;

        }
        else
        {
            UpdatePosition(Vector3.zero);
        }
    }

    void OnDrag(Vector2 delta)
    {
        pos = CalcPosition();
        Vector3 direction = pos - backgroundCenter;
        if (direction.sqrMagnitude > backgroundRadiusSqr)
        {
            // Offsets beyond the radius are pulled onto its rim: with radius 70, (0, 140) becomes
            // (0, 70), which gives forward 1.
            direction = direction.normalized * backgroundRadius;
        }
        UpdatePosition(direction);
        prevPos = direction;
        knob.transform.localPosition = direction + backgroundCenter;
    }

    Vector3 CalcPosition()
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);

        //raycast
        float enter = 0.0f;
        // If the ray misses the plane, pos keeps its last value and that earlier point is
        // converted again.
        if (plane.Raycast(ray, out enter))
        {
            //Get the point that is clicked
            pos = ray.GetPoint(enter);

        }
        //convert world to local position
        Vector3 localPos = transform.InverseTransformPoint(pos);
        return localPos;
    }

    void UpdatePosition(Vector3 position)
    {
        // x is negated, so a knob pushed right yields a negative left; with radius 70, an offset
        // of (-35, 70) gives left 0.5 and forward 1.
        left = -position.x / backgroundRadius;
        forward = position.y / backgroundRadius;
    }
}
