/*
 * Registers this object's camera with the shared camera manager on Start and passes split-screen
 * layout requests to a sibling fjSplitScreenCamera. GetEnabled reads the Camera component rather
 * than the flag SetEnabled stores, so it returns false before Start or when there is no Camera.
 */
using UnityEngine;

[System.Serializable]
public class fjAmazingFrogCamera : MonoBehaviour
{
    public int id = 0;
    public AmazingFrogCameraType cameraType = AmazingFrogCameraType.GAMEPLAY_CAMERA;

    protected fjAmazingFrogCamera instance;

    public bool startActived = false;

    protected Camera myCamera;

    protected fjSplitScreenCamera splitScreen;

    protected bool isEnabled;

	public virtual void Start ()
    {
        if (startActived)
            SetEnabled(true);
        else
            SetEnabled(false);

        myCamera = gameObject.GetComponent<Camera>();

        instance = gameObject.GetComponent<fjAmazingFrogCamera>();
        fjCameraManager.GetInstance().AddAmazingFrogCamera( instance );

        splitScreen = gameObject.GetComponent<fjSplitScreenCamera>();
	}
    /// <summary>
    /// Does nothing when the object has no fjSplitScreenCamera; otherwise the slot and count are
    /// passed on unchanged.
    /// </summary>
    public virtual void SetCameraRect(int @ref, int camCount)
    {
        if (splitScreen)
            splitScreen.calculateCameraFrame(@ref, camCount);
    }

    public virtual bool GetEnabled() { return (myCamera) ? myCamera.enabled : false; }
    public virtual void SetEnabled(bool b) { isEnabled = b; }
}
