/*
 * Lets the player drag this object's parent sideways with horizontal mouse motion after clicking
 * the object. OnMouseDown starts the StartDrag coroutine, which runs once per frame until the left
 * button is up or the component is disabled. SetLimits sets the object's width, fixes its height
 * scale at 0.5 and stores minX and maxX.
 */
using System;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;
[System.Serializable]
public class fjDragSprites : MonoBehaviour
{
    public fjDragSprites() => horizontalSpeed = 1f;
    public bool isDragging = false;

    public float horizontalSpeed;
    
    public float maxX;
    
    public float minX;
    
    public virtual void Start()
    {
    }
    
    public virtual void OnMouseDown() => StartCoroutine_Auto(this.StartDrag());
    
    public virtual void OnDisable() => this.isDragging = false;
    
    public virtual void SetLimits(float _minX, float _maxX, float width)
    {
        // localScale is returned as a copy, so it is changed and written back; the second read
        // picks up the new x before y is set.
        Vector3 scale = this.transform.localScale;
        scale.x = width;
        this.transform.localScale = scale;
        scale = this.transform.localScale;
        scale.y = 0.5f;
        this.transform.localScale = scale;
        this.maxX = _maxX;
        this.minX = _minX;
    }
    
    public virtual IEnumerator StartDrag()
    {
        this.isDragging = true;
        // isDragging is the loop's only exit; OnDisable clears it so the coroutine ends on its
        // next pass.
        while (this.isDragging)
        {
            float dragX = this.horizontalSpeed * Input.GetAxis("Mouse X");
            float xpos = this.transform.parent.position.x + dragX;
            // The clamp uses the fixed range -576 to 576, not minX and maxX.
            xpos = Mathf.Clamp(xpos, -576f, 576f);
            Vector3 parentPosition = this.transform.parent.position;
            parentPosition.x = xpos;
            this.transform.parent.position = parentPosition;
            // The button check comes after the move, so the frame in which the button is released
            // still applies one last step.
            if (!Input.GetMouseButton(0))
                this.isDragging = false;
            
            yield return null;
        }
        
    }
    
    public virtual void Main()
    {
    }
}
