/*
 * Pushes rigidbodies touching this object along its forward axis, or along a custom direction, and
 * scrolls an optional material; both pause while BodyMovementManager reports physics frozen. Belts
 * that share one Material coordinate through the static materialList. In Start, the first belt to
 * register a material starts the single scrolling coroutine for it, and later belts with the same
 * material skip it, so the shared offset advances once per frame. Settings can be copied from the
 * ConveyorBelt on the object named conveyorBeltController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class fjConveyorBelt : MonoBehaviour
{
    public static List<Material> materialList = new List<Material>();

    public static void resetList()
    {
        materialList = new List<Material>();
    }

    /// <summary>
    /// Returns whether _mat was already registered and registers it if not, so for any material
    /// only the first caller gets false.
    /// </summary>
    public static bool HasMaterialStarted(Material _mat)
    {
        bool hasStarted = false;
        foreach (Material mat_loop in materialList)
        {
            if (mat_loop == _mat)
            {
                hasStarted = true;
            }
        }

        if (hasStarted == false)
            materialList.Add(_mat);
        return hasStarted;
    }

    public float displaceFactor = 0.05f;
    Vector2 displace = new Vector2(0, 1);

    Vector2 offset = new Vector2();

    MeshFilter surface;
    public bool useCustomDirection;
    public Vector3 direction = new Vector3(0, 0, 1);
    public Material myMaterial;
    public float speed = 5;
    public bool fromSurface;
    public bool useMassFactor;
    public bool cloneSettings = true;
    protected bool isTurning;

    public virtual void Awake()
    {
        // Every belt clears the shared list. For belts loaded together, all Awake calls come
        // before any Start, so registration in Start begins from an empty list.
        resetList();
    }

    public virtual IEnumerator StartConveyorBelt()
    {
        // isTurning stops a second loop from starting on the same belt; the running loop ends once
        // OnDisable clears the flag.
        if (isTurning)
        {
            yield break;
        }

        if (!myMaterial)
        {
            yield break;
        }

        isTurning = true;
        while (isTurning)
        {
            // The scroll advances once per frame but only while physics runs, so the texture stops
            // together with the bodies.
            if (!BodyMovementManager.GetInstance().physicsFrozen)
            {
                offset += Time.deltaTime * displace;
                myMaterial.mainTextureOffset = offset;
            }

            yield return null;
        }
    }

    public virtual void OnDisable()
    {
        isTurning = false;
        // Clearing the list lets a belt that registers later claim the material again.
        resetList();
    }

    public virtual void Start()
    {
        displace.y = displaceFactor * speed;
        if (myMaterial)
        {
            offset = myMaterial.mainTextureOffset;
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
                    // The scroll rate is recomputed after copying the speed, so it follows the
                    // controller: a speed of 2 gives 0.05 * 2 = 0.1 texture units per second.
                    displace.y = displaceFactor * speed;
                    fromSurface = controller.fromSurface;
                    useMassFactor = controller.useMassFactor;
                }
            }
        }

        if (myMaterial)
        {
            if (HasMaterialStarted(myMaterial) == false)
            {
                StartCoroutine(StartConveyorBelt());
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
        if (BodyMovementManager.GetInstance().physicsFrozen)
        {
            return;
        }

        // Force is added once per contact point, so more contacts give a larger push.
        foreach (ContactPoint contact in col.contacts)
        {
            if (col.rigidbody)
            {
                Vector3 d = transform.forward;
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
}
