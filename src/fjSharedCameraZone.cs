/*
 * Holds a camera reference for a trigger zone; its start, trigger-enter and per-frame handlers are
 * empty.
 */
using UnityEngine;

[System.Serializable]
public class fjSharedCameraZone : MonoBehaviour
{
    public fjAmazingFrogCamera afCam;

	public virtual void Start ()
    {
	
	}
    
    public virtual void OnTriggerEnter(Collider other)
    {
    }

	public virtual void Update ()
    {
	
	}
}
