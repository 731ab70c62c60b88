/*
 * Lays out one camera's viewport for split screen. calculateCameraFrame takes a 1-based slot and
 * the player count and sets the Camera's rect and a pixel screenCenter for that region; for two to
 * four players it also sets a field of view. The stored usePanoramaSplit preference stacks regions
 * top and bottom instead of side by side for two and three players. After the layout it calls
 * UpdateCamera on every fjCameraClone found among the children at Start. Activate and Deactivate
 * switch the Camera on or off, fetching it first if Start has not run.
 */
using UnityEngine;

[System.Serializable]
public class fjSplitScreenCamera : MonoBehaviour
{
    public Camera myCamera;
    public fjCameraClone[] childCameras;

    protected Vector3 screenCenter;

	public virtual void Start ()
    {
        if (myCamera == null)
            myCamera = gameObject.GetComponent<Camera>();

        childCameras = gameObject.GetComponentsInChildren<fjCameraClone>();
	}

    public virtual void Deactivate()
    {
        if (myCamera == null)
            myCamera = gameObject.GetComponent<Camera>();

        myCamera.enabled = false;
    }
    public virtual void Activate()
    {
        if (myCamera == null)
            myCamera = gameObject.GetComponent<Camera>();

        myCamera.enabled = true;
    }
    /// <summary>
    /// A count above 4 or a slot outside 1..4 leaves everything untouched and skips the clones. A
    /// count of 0 or less matches no branch, so only the clones refresh. A slot above the count for
    /// two or three players, such as slot 3 of 2, leaves the rect unchanged but still sets the
    /// field of view.
    /// </summary>
    public virtual void calculateCameraFrame(int slot, int totalCams)
    {
        if (!myCamera)
            return;

        // A missing preference defaults to 0, meaning side by side.
        bool usePano = (PlayerPrefs.GetInt("usePanoramaSplit", 0) == 1);
        
        float distanceToMe = 100;
        if (totalCams > 4)
            return;
        else if (slot > 4 || slot < 1)
            return;

        if (totalCams == 1) //full screen
        {
            // A single player covers the whole screen, and the field of view is left as it was.
            myCamera.rect = new Rect(0, 0, 1f, 1f);
            screenCenter = new Vector3(Screen.width/2.0f, Screen.height/2.0f, distanceToMe);          
        }
        else if (totalCams == 2)
        {
            if (usePano)
            {
                switch (slot)
                {
                    case 1: //top half
                        // Rect is (x, y, width, height) in viewport units with y measured from the
                        // bottom, and Unity clips it to the screen, so (0, 0.5, 1, 1) covers the
                        // top half.
                        myCamera.rect = new Rect(0, 0.5f, 1f, 1f);
                        screenCenter = new Vector3(Screen.width / 2.0f, Screen.height - Screen.height / 4.0f, distanceToMe);
                        break;
                    case 2: //bottom half
                        myCamera.rect = new Rect(0, 0, 1f, 0.5f);
                        screenCenter = new Vector3(Screen.width - Screen.width / 2.0f, Screen.height / 4.0f, distanceToMe);
                        break;
                }
                // Wide, short panes get a narrower 40-degree vertical field; the side-by-side
                // panes below use 60.
                myCamera.fieldOfView = 40;
            }
            else
            {
                switch (slot)
                {
                    case 1: //left half
                        myCamera.rect = new Rect(0, 0, 0.5f, 1f);
                        // screenCenter is the pixel centre of the region: on 1920×1080, slot 1
                        // gives (480, 540) and slot 2 below gives (1440, 540).
                        screenCenter = new Vector3(Screen.width / 4.0f, Screen.height / 2.0f, distanceToMe);
                        break;
                    case 2: //right half
                        myCamera.rect = new Rect(0.5f, 0, 1f, 1f);
                        screenCenter = new Vector3(Screen.width - Screen.width / 4.0f, Screen.height / 2.0f, distanceToMe);
                        break;
                }
                myCamera.fieldOfView = 60;
            }
        }
        else if (totalCams == 3)
        {
            if (usePano)
            {
                switch (slot)
                {
                    case 1: //top half
                        myCamera.rect = new Rect(0, 0.5f, 1f, 1f);
                        screenCenter = new Vector3(Screen.width / 2.0f, Screen.height - Screen.height / 4.0f, distanceToMe);
                        break;
                    case 2: //bottom left
                        myCamera.rect = new Rect(0, 0, 0.5f, 0.5f);
                        screenCenter = new Vector3(Screen.width / 4.0f, Screen.height / 4.0f, distanceToMe);
                        break;
                    case 3: //bottom right
                        myCamera.rect = new Rect(0.5f, 0, 1f, 0.5f);
                        screenCenter = new Vector3(Screen.width - Screen.width / 4.0f, Screen.height / 4.0f, distanceToMe);
                        break;
                }
            }
            else
            {
                switch (slot)
                {
                    case 1: //left half
                        myCamera.rect = new Rect(0, 0, 0.5f, 1f);
                        screenCenter = new Vector3(Screen.width / 4.0f, Screen.height / 2.0f, distanceToMe);
                        break;
                    case 2: //top right
                        myCamera.rect = new Rect(0.5f, 0.5f, 1f, 1f);
                        screenCenter = new Vector3(Screen.width - Screen.width / 4.0f, Screen.height - Screen.height / 4.0f, distanceToMe);
                        break;
                    case 3: //bot right
                        myCamera.rect = new Rect(0.5f, 0f, 1f, 0.5f);
                        screenCenter = new Vector3(Screen.width - Screen.width / 4.0f, Screen.height / 4.0f, distanceToMe);
                        break;
                }
            }
            // Three players use 45 degrees in both layouts.
            myCamera.fieldOfView = 45;
        }
        else if (totalCams == 4)
        {
            // Four players always use quadrants, and the panorama preference has no effect.
            switch (slot)
            {
                case 1: //top left
                    myCamera.rect = new Rect(0, 0.5f, 0.5f, 1f);
                    screenCenter = new Vector3(Screen.width / 4.0f, Screen.height - Screen.height / 4.0f, distanceToMe);
                    break;
                case 2: //top right
                    myCamera.rect = new Rect(0.5f, 0.5f, 1f, 1f);
                    screenCenter = new Vector3(Screen.width - Screen.width / 4.0f, Screen.height - Screen.height / 4.0f, distanceToMe);
                    break;
                case 3: //bot left
                    myCamera.rect = new Rect(0f, 0f, 0.5f, 0.5f);
                    screenCenter = new Vector3(Screen.width / 4.0f, Screen.height / 4.0f, distanceToMe);
                    break;
                case 4: //bot right
                    myCamera.rect = new Rect(0.5f, 0f, 1f, 0.5f);
                    screenCenter = new Vector3(Screen.width - Screen.width / 4.0f, Screen.height / 4.0f, distanceToMe);
                    break;
            }
            myCamera.fieldOfView = 45;
        }

        // Clones refresh after the rect and field of view change. The list is filled at Start, so
        // a call before Start sees whatever the serialized array holds.
        foreach(fjCameraClone child in childCameras)
        {
            child.UpdateCamera();
        }
    }
}
