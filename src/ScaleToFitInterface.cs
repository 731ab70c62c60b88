/*
 * Keeps a set of interface anchors fitted to the screen by spreading or squeezing four corner
 * transforms horizontally according to the screen aspect ratio, measured against a 2:3 portrait or
 * 3:2 landscape reference. Awake creates any missing edge-midpoint anchors as children, Start
 * records the corners' starting positions and lays out once, and Update lays out again whenever
 * the screen size changes. addInterfaceGameObject parents another transform under one of these
 * anchors so it follows them. All four corner fields must be assigned before Awake, since every
 * step reads their positions.
 */
using System;
using UnityEngine;

[Serializable]
public class ScaleToFitInterface : MonoBehaviour
{
    public Transform topLeft;
    public Transform topRight;
    public Transform bottomLeft;
    public Transform bottomRight;
    public Transform centerLoc;
    private Transform leftCenter;
    private Transform rightCenter;
    private Transform topCenter;
    private Transform bottomCenter;
    float lastWidth;
    float lastHeight;
    Vector3 topLeftStartLoc;
    Vector3 topRightStartLoc;
    Vector3 bottomLeftStartLoc;
    Vector3 bottomRightStartLoc;
    private Vector3 centerTop;
    private Vector3 centerBottom;
    private Vector3 centerLeft;
    private Vector3 centerRight;
    Vector3 centerPos;

    /// <summary>
    /// Set by the first updatePropotions call, normally from Start. It switches
    /// addInterfaceGameObject from direct parenting to parenting against the reference layout.
    /// </summary>
    private bool hasBeenStarted = false;
    public ScaleDisplayMode displayMode = ScaleDisplayMode.PORTRAIT;

    public virtual void Awake()
    {
        GameObject anchorObject = null;
        // Each edge anchor is placed at the midpoint of two corners and parented to this object;
        // an anchor that is already assigned is kept as it is.
        if (!bottomCenter)
        {
            anchorObject = new GameObject("BottomCenter");
            bottomCenter = anchorObject.transform;
            bottomCenter.position = bottomRight.position + (-bottomRight.position + bottomLeft.position) / 2;
            bottomCenter.parent = transform;
        }

        if (!leftCenter)
        {
            anchorObject = new GameObject("LeftCenter");
            leftCenter = anchorObject.transform;
            leftCenter.position = topLeft.position + (-topLeft.position + bottomLeft.position) / 2;
            leftCenter.parent = transform;
        }

        if (!rightCenter)
        {
            anchorObject = new GameObject("RightCenter");
            rightCenter = anchorObject.transform;
            rightCenter.position = topRight.position + (-topRight.position + bottomRight.position) / 2;
            rightCenter.parent = transform;
        }

        if (!bottomCenter)
        {
            anchorObject = new GameObject("BottomCenter");
            bottomCenter = anchorObject.transform;
            bottomCenter.position = bottomRight.position + (-bottomRight.position + bottomLeft.position) / 2;
            bottomCenter.parent = transform;
        }
    }

    public virtual void Start()
    {
        // These start positions are the reference layout. updatePropotions always scales from
        // them, not from the corners' current positions, so repeated layouts do not compound.
        topLeftStartLoc = topLeft.position;
        topRightStartLoc = topRight.position;
        bottomLeftStartLoc = bottomLeft.position;
        bottomRightStartLoc = bottomRight.position;
        GameObject corner = null;
        Collider cornerCollider = null;
        // Corner colliders are turned into triggers, so the anchors report overlaps without
        // physically colliding.
        corner = topLeft.gameObject;
        cornerCollider = corner.GetComponent(typeof(Collider)) as Collider;
        if (cornerCollider != null)
        {
            cornerCollider.isTrigger = true;
        }

        corner = topRight.gameObject;
        cornerCollider = corner.GetComponent(typeof(Collider)) as Collider;
        if (cornerCollider != null)
        {
            cornerCollider.isTrigger = true;
        }

        corner = bottomLeft.gameObject;
        cornerCollider = corner.GetComponent(typeof(Collider)) as Collider;
        if (cornerCollider != null)
        {
            cornerCollider.isTrigger = true;
        }

        corner = bottomRight.gameObject;
        cornerCollider = corner.GetComponent(typeof(Collider)) as Collider;
        if (cornerCollider != null)
        {
            cornerCollider.isTrigger = true;
        }

        // The top and bottom midpoints of the starting corners are the pivots about which
        // updatePropotions scales the corners' x positions.
        centerTop = topLeftStartLoc + (-topLeftStartLoc + topRightStartLoc) * 0.5f;
        centerBottom = bottomLeftStartLoc + (-bottomLeftStartLoc + bottomRightStartLoc) * 0.5f;
        centerLeft = topLeftStartLoc + (-topLeftStartLoc + bottomLeftStartLoc) * 0.5f;
        centerRight = topRightStartLoc + (-topRightStartLoc + bottomRightStartLoc) * 0.5f;
        float displayWidth = Screen.width * 1.0f;
        float displayHeight = Screen.height * 1.0f;
        // lastWidth and lastHeight are still 0 at this point, so the first Update lays out once
        // more and records the screen size.
        updatePropotions(displayWidth, displayHeight);
    }

    public virtual void createLocation(ScaleAlignment scaleAlignment)
    {
    }

    public virtual void addInterfaceGameObject(Transform myTransform, ScaleAlignment scaleAlignment)
    {
        Transform target = null;
        GameObject anchorObject = null;
        // Corner and centre cases use the existing transform, while edge cases create their
        // midpoint anchor on first use. A value matching no case leaves target null, which does
        // nothing before layout and unparents myTransform after it.
        switch (scaleAlignment)
        {
            case ScaleAlignment.TOPLEFT:
                target = topLeft;
                break;
            case ScaleAlignment.TOPRIGHT:
                target = topRight;
                break;
            case ScaleAlignment.CENTER:
                target = centerLoc;
                break;
            case ScaleAlignment.LEFTCENTER:
                if (!leftCenter)
                {
                    anchorObject = new GameObject("LeftCenter");
                    leftCenter = anchorObject.transform;
                    leftCenter.position = topLeft.position + (-topLeft.position + bottomLeft.position) / 2;
                    leftCenter.parent = transform;
                }

                target = leftCenter;
                break;
            case ScaleAlignment.RIGHTCENTER:
                if (!rightCenter)
                {
                    anchorObject = new GameObject("RightCenter");
                    rightCenter = anchorObject.transform;
                    rightCenter.position = topRight.position + (-topRight.position + bottomRight.position) / 2;
                    rightCenter.parent = transform;
                }

                target = rightCenter;
                break;
            case ScaleAlignment.BOTTOMLEFT:
                target = bottomLeft;
                break;
            case ScaleAlignment.BOTTOMRIGHT:
                target = bottomRight;
                break;
            case ScaleAlignment.TOPCENTER:
                if (!topCenter)
                {
                    anchorObject = new GameObject("TopCenter");
                    topCenter = anchorObject.transform;
                    topCenter.position = topRight.position + (-topRight.position + topLeft.position) / 2;
                    topCenter.parent = transform;
                }

                target = topCenter;
                break;
            case ScaleAlignment.BOTTOMCENTER:
                if (!bottomCenter)
                {
                    anchorObject = new GameObject("BottomCenter");
                    bottomCenter = anchorObject.transform;
                    bottomCenter.position = bottomRight.position + (-bottomRight.position + bottomLeft.position) / 2;
                    bottomCenter.parent = transform;
                }

                target = bottomCenter;
                break;
        }

        // Before the first layout the anchors still sit at their start positions. Parenting keeps
        // the world position, so the child's offset is fixed directly against the reference
        // layout.
        if (!hasBeenStarted)
        {
            if (target)
            {
                myTransform.parent = target;
            }
        }
        else
        {
            // After layout, the anchors are first reset to the display mode's reference
            // proportions (320x480 portrait, 480x320 landscape) before parenting, and then laid
            // out for the real screen. This keeps the child's offset relative to that reference
            // layout.
            bool landscape = displayMode == ScaleDisplayMode.LANDSCAPE;
            updatePropotions(landscape ? 480 : 320, landscape ? 320 : 480);
            myTransform.parent = target;
            float displayWidth = Screen.width * 1.0f;
            float displayHeight = Screen.height * 1.0f;
            updatePropotions(displayWidth, displayHeight);
        }
    }

    public virtual void Update()
    {
        float displayWidth = Screen.width * 1.0f;
        float displayHeight = Screen.height * 1.0f;
        // Exact float comparison works here because both values come from integer pixel sizes;
        // layout reruns only when the size actually changes.
        if (lastHeight != displayHeight || lastWidth != displayWidth)
        {
            updatePropotions(displayWidth, displayHeight);
            lastHeight = displayHeight;
            lastWidth = displayWidth;
        }
    }

    public virtual void updatePropotions(float w, float h)
    {
        hasBeenStarted = true;
        // mR is the screen aspect divided by the reference aspect. The switch recomputes it per
        // mode, and the initial portrait ratio is kept for any other mode. A 480x800 portrait
        // screen gives 0.6 / 0.667 = 0.9, and a 1920x1080 landscape screen gives 1.778 / 1.5 ≈
        // 1.185.
        float mR = w / h / (2.0f / 3.0f);
        switch (displayMode)
        {
            case ScaleDisplayMode.PORTRAIT:
                mR = (w / h) / (2.0f / 3.0f);
                break;
            case ScaleDisplayMode.LANDSCAPE:
                mR = (w / h) / (3.0f / 2.0f);
                break;
        }

        // Only x moves: each corner's starting horizontal offset from its edge midpoint is
        // multiplied by mR, while y and z keep their current values. With corners starting at x -2
        // and 2 around 0 and mR 0.9, they land at -1.8 and 1.8.
        float diff = topLeftStartLoc.x - centerTop.x;
        diff *= mR;
        topLeft.position = new Vector3(centerTop.x + diff, topLeft.position.y, topLeft.position.z);
        float diffRight = topRightStartLoc.x - centerTop.x;
        diffRight *= mR;
        topRight.position = new Vector3(centerTop.x + diffRight, topRight.position.y, topRight.position.z);
        float diffBottomLeft = bottomLeftStartLoc.x - centerBottom.x;
        diffBottomLeft *= mR;
        bottomLeft.position =
            new Vector3(centerBottom.x + diffBottomLeft, bottomLeft.position.y, bottomLeft.position.z);
        float diffBottomRight = bottomRightStartLoc.x - centerBottom.x;
        diffBottomRight *= mR;
        bottomRight.position =
            new Vector3(centerBottom.x + diffBottomRight, bottomRight.position.y, bottomRight.position.z);
        // Scale shrinks on narrower screens but never exceeds 1, so mR 0.9 scales the anchors to
        // 0.9 while mR 1.185 leaves them at 1.
        float factor = mR <= 1 ? mR : 1;
        bottomLeft.localScale = new Vector3(factor, factor, factor);
        bottomRight.localScale = new Vector3(factor, factor, factor);
        topLeft.localScale = new Vector3(factor, factor, factor);
        topRight.localScale = new Vector3(factor, factor, factor);

        // Edge anchors are rescaled and re-centred between the corners that were just moved, so
        // this step must follow the corner updates.
        if (leftCenter)
        {
            leftCenter.localScale = new Vector3(factor, factor, factor);
            leftCenter.position = topLeft.position + (-topLeft.position + bottomLeft.position) * 0.5f;
        }

        if (rightCenter)
        {
            rightCenter.localScale = new Vector3(factor, factor, factor);
            rightCenter.position = topRight.position + (-topRight.position + bottomRight.position) * 0.5f;
        }

        if (topCenter)
        {
            topCenter.localScale = new Vector3(factor, factor, factor);
            topCenter.position = topRight.position + (-topRight.position + topLeft.position) * 0.5f;
        }

        if (bottomCenter)
        {
            bottomCenter.localScale = new Vector3(factor, factor, factor);
            bottomCenter.position = bottomRight.position + (-bottomRight.position + bottomLeft.position) * 0.5f;
        }

        // centerLoc is only rescaled; its position is left unchanged.
        if (centerLoc)
        {
            centerLoc.localScale = new Vector3(factor, factor, factor);
        }
    }
}
