/*
 * Each frame, turns the optional forceField to face the main camera and then, depending on fMode,
 * pushes rigidbodies away from objTransform or pulls them toward it. Both modes sweep a sphere of
 * radius along upVector with no distance limit on a fixed layer mask. Each hit's force is scaled
 * by a falloff, and optionally by the body's mass, and a torque about the cross of the push
 * direction with upVector can be added. Start must run before Update, because the camera transform
 * is looked up there.
 */
using System;
using UnityEngine;

[Serializable]
public class BlackHoleObject : MonoBehaviour
{
    public float radius = 8.0f;
    public float strength = 10;
    public bool useTorque = true;
    public float torqueStrength = 10;
    public Transform objTransform;
    public Transform forceField;
    public Vector3 upVector = new Vector3(0, 1, 0);
    public BlackHoleMode fMode = BlackHoleMode.REPEL;
    /// <summary>
    /// Set once in Start from the Definitions singleton and read every frame by
    /// forceFieldLookAtCamera.
    /// </summary>
    private Transform cameraTransform;
    public bool useMassFactor;

    public virtual void Start()
    {
        // An unassigned objTransform falls back to this object's transform, so the sphere cast
        // always has an origin after Start.
        if (!objTransform)
        {
            objTransform = transform;
        }

        cameraTransform = Definitions.GetInstance().MainCamera().transform;
    }

    public virtual void Update()
    {
        forceFieldLookAtCamera();
        // Only REPEL and ATTRACT apply forces; any other mode just keeps the force field facing
        // the camera.
        switch (fMode)
        {
            case BlackHoleMode.REPEL:
                doRepell();
                break;
            case BlackHoleMode.ATTRACT:
                doAttract();
                break;
        }
    }

    public virtual void forceFieldLookAtCamera()
    {
        if (forceField)
        {
            forceField.LookAt(cameraTransform.position, Vector3.up);
        }
    }

    public virtual void doAttract()
    {
        RaycastHit[] hits = null;
        Vector3 pos = objTransform.position;
        int layer = (1 << 0) | (1 << 4) | (1 << 8) | (1 << 13) | (1 << 14);
        hits = Physics.SphereCastAll(pos, radius, upVector, Mathf.Infinity, layer);
        for (int i = 0; i < hits.Length; i++)
        {
            RaycastHit hit = hits[i];
            Rigidbody rb = hit.collider.rigidbody;
            if (rb)
            {
                float distance = hits[i].distance;
                // The falloff comes from the sweep distance of the hit. With radius 8, a hit at
                // distance 2 gives (8 - 2) / 8 = 0.75, and a hit at 8 or beyond is clamped to 0,
                // so it gets no push.
                float force = (radius - distance) / radius;
                force = Mathf.Clamp(force, 0, 1);
                // Unit vector from the field centre to the hit point. Attraction applies it
                // negated so the force points back toward the centre, and the torque is negated
                // along with it.
                Vector3 forceDir = -objTransform.position + hits[i].point;
                forceDir.Normalize();
                if (useMassFactor)
                    force *= rb.mass;
                rb.AddForceAtPosition(-forceDir * strength * force, hits[i].point, ForceMode.Force);
                if (useTorque)
                {
                    Vector3 torqueDir = Vector3.Cross(forceDir, upVector);
                    rb.AddTorque(-torqueDir * torqueStrength * force, ForceMode.Force);
                }
            }
        }
    }

    public virtual void doRepell()
    {
        RaycastHit[] hits = null;
        Vector3 pos = objTransform.position;
        int layer = (1 << 0) | (1 << 4) | (1 << 8) | (1 << 13) | (1 << 14);
        hits = Physics.SphereCastAll(pos, radius, upVector, Mathf.Infinity, layer);
        for (int i = 0; i < hits.Length; i++)
        {
            RaycastHit hit = hits[i];
            Rigidbody rb = hit.collider.rigidbody;
            if (rb)
            {
                float distance = hits[i].distance;
                float force = (radius - distance) / radius;
                force = Mathf.Clamp(force, 0, 1);
                Vector3 forceDir = -objTransform.position + hits[i].point;
                forceDir.Normalize();
                if (useMassFactor)
                    force *= rb.mass;
                // Same falloff and direction as doAttract, but applied unnegated, so bodies are
                // pushed outward and spun the opposite way.
                rb.AddForceAtPosition(forceDir * strength * force, hits[i].point, ForceMode.Force);
                if (useTorque)
                {
                    Vector3 torqueDir = Vector3.Cross(forceDir, upVector);
                    rb.AddTorque(torqueDir * torqueStrength * force, ForceMode.Force);
                }
            }
        }
    }
}
