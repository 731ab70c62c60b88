/*
 * Moves an orthographic camera toward the average position of the frogs' camera focus targets and
 * zooms it by how far apart they are. Each LateUpdate first calls GetFrogs, which builds the
 * shared trackTransforms list once and sets started; until then the camera does nothing. Once
 * started, GetCenterLoc supplies the pan target in x and y, keeping the camera's own z.
 * GetLargestDist supplies the spread, which is mapped between the min and max ortho sizes. Both
 * position and size are eased with frame-rate-scaled Lerp rather than set directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
[System.Serializable]
public class fj2dCameraTracker : MonoBehaviour
{
    /// <summary>
    /// Defaults: a spread of 2 units or less gives ortho size 3, a spread of 25 or more gives 19,
    /// with a linear ramp between.
    /// </summary>
    public fj2dCameraTracker()
    {
        minOrthoSize = 3;
        maxOrthoSize = 19;
        minDist = 2f;
        maxDist = 25;
    }
    
    /// <summary>
    /// Null until GetFrogs finds the first frog with a camera focus, and only read once started is
    /// true, so GetCenterLoc always divides by at least one.
    /// </summary>
    protected List<fjCameraFocusTarget> trackTransforms;
    
    public fjFrogData[] trackFrogs;
    
    protected bool started = false;
    
    protected Camera cam;
    
    public float minOrthoSize;
    
    public float maxOrthoSize;
    
    public float minDist;
    
    public float maxDist;
    public virtual IEnumerator Start()
    {
        this.cam = this.gameObject.GetComponent<Camera>();
        yield return new WaitForEndOfFrame();
    }
    
    
    public virtual void GetFrogs()
    {
        // Only the first call that finds at least one focus target builds the list; after that
        // this returns at once, so frogs that gain a focus later are not added.
        if (this.started) return;
        for (int i = 0; i < this.trackFrogs.Length; i++)
        {
            fjFrogData frogData = this.trackFrogs[i];
            if (frogData.frog != null && frogData.frog.cameraFocus != null)
            {
                // The list is created here, not up front, so started stays false and LateUpdate
                // stays idle while no frog has a focus yet.
                if (!this.started)
                {
                    this.trackTransforms = new List<fjCameraFocusTarget>();
                    this.started = true;
                }
                
                this.trackTransforms.Add(frogData.frog.cameraFocus);
            }
        }
        
    }
    
    
    public virtual void LateUpdate()
    {
        this.GetFrogs();
        if (this.started)
        {
            Vector3 centerLoc = this.GetCenterLoc();
            float centerX = centerLoc.x;
            float centerY = centerLoc.y;
            Vector3 targetPosition = new Vector3(x: centerX, y: centerY, z: this.transform.position.z);
            // A Lerp factor of 10 * deltaTime covers that share of the remaining gap each frame;
            // at 60 fps that is about 17 percent.
            this.transform.position = Vector3.Lerp(this.transform.position, targetPosition, 10f * Time.deltaTime);
            float largestDist = this.GetLargestDist();
            // Normalizes the spread over minDist..maxDist. With the defaults, a spread of 13.5
            // gives (13.5 - 2) / 23 = 0.5, so targSz = 3 + 0.5 * 16 = 11.
            float fact = (largestDist - this.minDist) / (this.maxDist - this.minDist);
            // Clamps to 0..1 so spreads outside the range hold the size at the minimum or maximum.
            fact = ((fact >= 0) ? ((fact <= 1) ? fact : 1) : 0);
            float targSz = this.minOrthoSize + fact * (this.maxOrthoSize - this.minOrthoSize);
            this.camera.orthographicSize = Mathf.Lerp(this.camera.orthographicSize, targSz, 3f * Time.deltaTime);
        }
        
    }
    
    /// <summary>
    /// Checks every ordered pair, so each distance is measured twice. With one target the i != j
    /// test skips every pair and the result is 0, giving the minimum size.
    /// </summary>
    public virtual float GetLargestDist()
    {
        float toret = 0;
        for (int i = 0; i < this.trackTransforms.Count; i++)
        {
            for (int j = 0; j < this.trackTransforms.Count; j++) if (i != j)
                {
                    Transform tr1 = this.trackTransforms[i].transform;
                    Transform tr2 = this.trackTransforms[j].transform;
                    float dist = Vector3.Distance(tr1.position, tr2.position);
                    if (dist > toret)
                        toret = dist;
                    
                }
            
        }
        
        return toret;
    }
    
    public virtual Vector3 GetCenterLoc()
    {
        // Plain mean of the positions, e.g. targets at (0,0,0) and (4,2,0) give (2,1,0).
        Vector3 toret = new Vector3(0, 0, 0);
        foreach (fjCameraFocusTarget t in this.trackTransforms)
        {
            Transform tr = t.transform;
            toret += tr.position;
        }
        
        toret /= this.trackTransforms.Count * 1f;
        return toret;
    }
    
    public virtual void Main()
    {
    }
}
