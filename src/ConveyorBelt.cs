/*
 * Pushes any rigidbody touching this object along its right axis, or along a custom direction, and
 * scrolls an optional material's texture to show the motion. A belt flagged as material controller
 * renames its object in Awake so that other belts can find it by name in Start. They then copy its
 * speed, surface and mass settings, while the controller itself returns before that copy.
 */
using System;
using UnityEngine;

[Serializable]
public class ConveyorBelt : MonoBehaviour
{
    public float displaceFactor = 0.05f;
    Vector2 displace = new Vector2(0, 1);

    Vector2 offset = new Vector2();

    MeshFilter surface;
    public bool isMaterialController;
    public bool useCustomDirection;
    public Vector3 direction = new Vector3(0, 0, 1);
    public Material myMaterial;
    public float speed = 5;
    public bool fromSurface;
    public bool useMassFactor;
    public bool cloneSettings = true;

    public virtual void Awake()
    {
        if (isMaterialController)
        {
            gameObject.name = "conveyorBeltController";
        }
    }

    public virtual void Start()
    {
        // The scroll rate comes from this belt's own speed, set before any cloned speed replaces
        // it: displaceFactor 0.05 and speed 5 give 0.25 texture units per second in V.
        displace.y = displaceFactor * speed;
        if (myMaterial)
            offset = myMaterial.mainTextureOffset;

        if (isMaterialController)
        {
            return;
        }

        if (cloneSettings)
        {
            GameObject beltController = GameObject.Find("conveyorBeltController");
            if (beltController)
            {
                ConveyorBelt controller = beltController.GetComponent(typeof(ConveyorBelt)) as ConveyorBelt;
                if (controller)
                {
                    speed = controller.speed;
                    fromSurface = controller.fromSurface;
                    useMassFactor = controller.useMassFactor;
                }
            }
        }
    }

    public virtual void OnCollisionEnter(Collision col)
    {
        ApplyForce(col);
    }

    public virtual void OnCollisionStay(Collision col)
    {
        ApplyForce(col);
    }

    public virtual void ApplyForce(Collision col)
    {
        // Force is applied once per contact point on every enter and stay callback, so a body
        // touching at two contacts gets twice the push. With speed 5 and no mass factor, each
        // contact adds 50 along d.
        foreach (ContactPoint contact in col.contacts)
        {
            if (col.rigidbody)
            {
                Vector3 d = transform.right;
                if (useCustomDirection)
                    d = direction;
                float applyMassFactor = 1;
                if (useMassFactor)
                    applyMassFactor = col.rigidbody.mass;
                if (fromSurface)
                {
                    col.rigidbody.AddForceAtPosition(d * speed * 10 * applyMassFactor, contact.point);
                }
                else
                {
                    col.rigidbody.AddForce(d * speed * 10 * applyMassFactor);
                }
            }
        }
    }

    public virtual void Update()
    {
        if (myMaterial)
        {
            // The offset accumulates without wrapping and is scaled by frame time, so the scroll
            // speed does not depend on frame rate.
            offset += Time.deltaTime * displace;
            myMaterial.mainTextureOffset = offset;
        }
    }
}
