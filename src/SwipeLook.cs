/*
 * Turns touch drags into look deltas: each drag stores how far the touch moved across this
 * object's plane, in local space, in leftRightRotation and upDownRotation. Update counts frames,
 * and LateUpdate zeroes both values in any held frame without a drag. The values therefore give
 * the motion of the current frame and are not an absolute position.
 */
using System;
using UnityEngine;

public class SwipeLook : IgnoreTimeScale
{
    public float sensitivity;
    public float minimumY;
    public float maximumY;
    public bool isPressed;
    public float upDownRotation;
    public float leftRightRotation;
    private int cntFrame;
    private int cntFramePressed;

    public float pixelDensity;
    public UIRoot uiRoot;
    private Vector3 prevPos;
    private Vector3 pos;
    private Plane plane;

    // Use this for initialization
    void Start()
    {
        pixelDensity = (float)(uiRoot.manualHeight) / Screen.height; // ~ desiredHight / Screen.height
        plane = new Plane(transform.forward, transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        cntFrame++;
    }

    void LateUpdate()
    {

        if (isPressed && cntFramePressed < cntFrame)
        {

            UpdatePosition(Vector3.zero);
            cntFramePressed = cntFrame;
        }
    }

    void OnPress(bool pressed)
    {
        isPressed = pressed;

        if (pressed)
        {
            pos = CalcPosition();

            // Seeding prevPos with the press point measures the first drag from where the finger
            // went down.
            prevPos = pos;

            UpdatePosition(Vector3.zero);
        }
        else
        {
            UpdatePosition(Vector3.zero);

        }

    }

    void OnDrag(Vector2 delta)
    {
        pos = CalcPosition();

        Vector3 dir = pos - prevPos;
        UpdatePosition(dir);
        prevPos = pos;
        // A drag brings cntFramePressed level with cntFrame, so LateUpdate's check fails this
        // frame and the delta survives.
        cntFramePressed++;
    }

    Vector3 CalcPosition()
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);

        //raycast
        float enter = 0.0f;
        if (plane.Raycast(ray, out enter))
        {
            //Get the point that is clicked
            pos = ray.GetPoint(enter);

        }
        // A NaN point is only logged and is still returned.
        if (Double.IsNaN(pos.x))
        {
            Debug.Log(pos.x);
        
        }
        // Returning local space keeps the deltas in this object's units.
        return transform.InverseTransformPoint(pos);
    }

    void UpdatePosition(Vector3 position)
    {
        leftRightRotation = position.x;
        upDownRotation = position.y;
    }
}
