/*
 * Provides explosion helpers through a singleton component that is found or created on a named
 * GameObject. ImpactExplosion and PointExplosion find rigidbodies in range and pick a push
 * direction from the centre with an upward bias. They then start coroutines that apply force once
 * per physics step over a duration, fading it out. deltaPhysics, refreshed in every FixedUpdate,
 * serves these coroutines as both time step and force scale, and each coroutine pauses without
 * losing time while BodyMovementManager reports physics frozen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class fjPhysicsToolBox : MonoBehaviour
{
    public static fjPhysicsToolBox instance;
    protected float deltaPhysics;

    public fjPhysicsToolBox()
    {
        // Default step of 1/60 s, used until GetInstance or the first FixedUpdate sets a measured
        // value.
        deltaPhysics = 1.0f / 60.0f;
    }

    public static fjPhysicsToolBox GetInstance()
    {
        // Reuses the cached instance, then the named holder object and its component, creating
        // each one only when it is missing.
        if (!instance)
        {
            GameObject holder = GameObject.Find("_fjPhysicsToolBoxGameObject");
            if (holder == null)
                holder = new GameObject("_fjPhysicsToolBoxGameObject");
            instance = holder.GetComponent(typeof(fjPhysicsToolBox)) as fjPhysicsToolBox;
            if (!instance)
            {
                instance = holder.AddComponent(typeof(fjPhysicsToolBox)) as fjPhysicsToolBox;
                // A freshly added component takes the caller's Time.deltaTime until its first
                // FixedUpdate replaces it.
                instance.deltaPhysics = Time.deltaTime;
            }
        }

        return instance;
    }

    public virtual void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed time step.
        deltaPhysics = Time.deltaTime;
    }

    public virtual float GetDeltaPhysics()
    {
        return deltaPhysics;
    }

    public virtual void ImpactExplosion(Vector3 pos, Vector3 dir, float radius, float dist, float forceMuliplier,
                                        float duration, float upwardfact)
    {
        ImpactExplosion(pos, dir, radius, dist, forceMuliplier, duration, upwardfact, DefaultLayers());
    }

    public virtual void ImpactExplosion(Vector3 pos, Vector3 dir, float radius, float dist, float forceMuliplier,
                                        float duration, float upwardfact, LayerMask layerMask)
    {
        // Bodies are found by sweeping a sphere from pos along dir for dist. A body with several
        // hit colliders gets one coroutine per hit.
        RaycastHit[] hits = Physics.SphereCastAll(pos, radius, dir, dist, layerMask);
        foreach (RaycastHit hit in hits)
        {
            Rigidbody rb = hit.rigidbody;
            if (!rb)
            {
                continue;
            }

            if (!rb.isKinematic)
            {
                if (rb.IsSleeping())
                    rb.WakeUp();
                // The direction runs from the explosion to the body, plus an upward bias,
                // normalized. A body at (3,0,0) from the centre with upwardfact 1 gives (3,1,0),
                // about (0.95, 0.32, 0). Strength has no distance falloff here.
                Vector3 pushDir = -pos + rb.position;
                float push = 1;
                pushDir.y += upwardfact;
                pushDir = pushDir.normalized;
                Debug.Log("impact " + rb.gameObject.name);
                StartCoroutine(
                    StartAddingForcePosition(rb, push * forceMuliplier, duration, pushDir, hit.point));
            }
        }
    }

    public virtual LayerMask DefaultLayers()
    {
        // NameToLayer returns -1 for an unknown name, and C# masks the shift count, so such a name
        // sets bit 31.
        return (1 << LayerMask.NameToLayer("Default")
             | 1 << LayerMask.NameToLayer("Ragdoll")
             | 1 << LayerMask.NameToLayer("Avatar")
             | 1 << LayerMask.NameToLayer("Building")
             | 1 << LayerMask.NameToLayer("BuildingDetailed")
             | 1 << LayerMask.NameToLayer("MovableSmall")
             | 1 << LayerMask.NameToLayer("MovableMedium")
             | 1 << LayerMask.NameToLayer("MovableLarge")
             | 1 << LayerMask.NameToLayer("Mechanics"));
    }

    public virtual void PointExplosion(Vector3 pos, float minRadius, float radius, float forceMuliplier, float duration,
                                       float upwardfact)
    {
        PointExplosion(pos, minRadius, radius, forceMuliplier, duration, upwardfact, DefaultLayers());
    }

    public virtual void PointExplosion(Vector3 pos, float minRadius, float radius, float forceMuliplier, float duration,
                                       float upwardfact, LayerMask layerMask)
    {
        // The overlap query ignores layerMask, so every collider within radius + minRadius
        // receives HitExplosion. The mask is applied later to each body's layer.
        Collider[] colliders = Physics.OverlapSphere(pos, radius + minRadius);
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].SendMessage("HitExplosion", SendMessageOptions.DontRequireReceiver);
        }

        foreach (Collider col in colliders)
        {
            // Skips entries that now compare as null, as destroyed Unity objects do.
            if (!col)
            {
                continue;
            }

            Rigidbody rb = col.attachedRigidbody;
            if (!rb)
            {
                continue;
            }

            if ((1 << (rb.gameObject.layer & 31) & layerMask.value) == 0)
            {
                continue;
            }

            if (!rb.isKinematic)
            {
                if (rb.IsSleeping())
                    rb.WakeUp();
                Vector3 pushDir = -pos + rb.position;
                float push;
                float dist = pushDir.magnitude;
                // Strength is full inside minRadius, then follows a sine falloff to 0 at the outer
                // edge. With radius 10 and minRadius 2, a body at distance 7 gets sin(90° * (10 -
                // 5) / 10) = sin 45° ≈ 0.71.
                if (!(dist >= radius + minRadius))
                {
                    push = 1;
                    if (!(dist <= minRadius))
                        push = Mathf.Sin(90f * (radius - (dist - minRadius)) / radius * Mathf.Deg2Rad);
                    pushDir.y += upwardfact;
                    pushDir = pushDir.normalized;
                    StartCoroutine(
                        StartAddingForce(rb, push * forceMuliplier, duration, pushDir));
                }
            }
        }
    }

    public virtual void StartAddingForceDecreasing(Rigidbody rb, float force, float duration, Vector3 throwDirection)
    {
        StartCoroutine(StartAddingForceDecreasing(rb, force, duration, throwDirection, false));
    }

    public virtual IEnumerator StartAddingForceDecreasing(Rigidbody rb, float force, float duration,
                                                          Vector3 throwDirection, bool isSelf)
    {
        Vector3 aForce = throwDirection * 500f * force;
        float totalCounts = duration;
        float counts = totalCounts;
        float passed = 0;
        while (passed < duration && rb != null)
        {
            if (!BodyMovementManager.GetInstance().physicsFrozen && rb != null)
            {
                if (isSelf)
                    aForce = rb.transform.forward * 500f * force;
                // Time only advances while physics is running; the loop ends once rb is
                // destroyed.
                passed += deltaPhysics;

                // The fade works out to 2^(-10 * passed) whatever the duration, so the force
                // halves every 0.1 s of running physics; duration only decides when the loop
                // stops. isSelf re-aims the force along the body's current forward on each step.
                float fact = 1 - (easeOutExpo(0, duration, passed) / duration);
                rb.AddForce(aForce * fact * deltaPhysics);
            }

            yield return new WaitForFixedUpdate();
        }
    }

    private float easeOutExpo(float start, float end, float value)
    {
        end -= start;
        return end * (-Mathf.Pow(2, -10 * value / 1) + 1) + start;
    }

    public virtual IEnumerator StartAddingForcePosition(Rigidbody rb, float force, float duration,
                                                        Vector3 throwDirection, Vector3 hitPosition)
    {
        Vector3 aForce = throwDirection * 500f * force;
        float totalCounts = duration;
        float counts = totalCounts;
        // The hit point is stored in body-local space, so each step applies force at the same spot
        // on the body as it moves and turns.
        Vector3 lPosition = rb.transform.InverseTransformPoint(hitPosition);
        while (counts > 0 && rb != null)
        {
            if (!BodyMovementManager.GetInstance().physicsFrozen && rb != null)
            {
                // The linear fade is taken before the decrement. A duration of 0.5 and a 0.02 s
                // step give about 25 steps with factors 1, 0.96, … 0.04, and a duration of 0 or
                // less applies nothing.
                float fact = counts / totalCounts;
                counts -= deltaPhysics;
                Vector3 pos = rb.transform.TransformPoint(lPosition);
                rb.AddForceAtPosition(aForce * fact * deltaPhysics, pos);
            }

            yield return new WaitForFixedUpdate();
        }
    }

    public virtual IEnumerator StartAddingForce(Rigidbody rb, float force, float duration, Vector3 throwDirection)
    {
        Vector3 aForce = throwDirection * 500f * force;
        float totalCounts = duration;
        float counts = totalCounts;
        while (counts > 0 && rb != null)
        {
            if (!BodyMovementManager.GetInstance().physicsFrozen && rb != null)
            {
                // Same linear fade as StartAddingForcePosition, but the force is applied at the
                // centre of mass.
                float fact = counts / totalCounts;
                counts -= deltaPhysics;
                rb.AddForce(aForce * fact * deltaPhysics);
            }

            yield return new WaitForFixedUpdate();
        }
    }
}
