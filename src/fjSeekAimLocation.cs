/*
 * Finds the point this transform aims at by sphere-casting along its forward axis against
 * shootLayers, up to checkDistance. It runs once at Start and again on each LateUpdate when
 * useLateUpdate is set. Getters expose the stored point, its surface normal and a perpendicular.
 */
using UnityEngine;
[System.Serializable]
public class fjSeekAimLocation : MonoBehaviour
{
   
    public LayerMask shootLayers;
    public bool useLateUpdate;
    public float checkDistance = 300;

    protected Vector3 targetLocation;
    protected Vector3 targetNormal;
	
	public virtual void Start ()
    {
        SetTargetLocation();
	}

    public virtual void LateUpdate()
    {
        if (!useLateUpdate)
            return;

        SetTargetLocation();
	}

    public virtual void SetTargetLocation()
    {
        SetTargetLocation(0.1f);
    }

    public virtual void SetTargetLocation(float rad)
    {
        // Starting the ray rad behind the transform keeps a surface within rad of it from being
        // missed, since a sphere cast ignores colliders it starts inside.
        Ray rayShoot = new Ray(transform.position - transform.forward*rad, transform.forward);
        RaycastHit hitShoot = new RaycastHit();

        if (!Physics.SphereCast(rayShoot,rad,out hitShoot, checkDistance, shootLayers))
        {
            // A miss reports a point at full range with a normal facing back toward the transform.
            targetLocation = transform.position + transform.forward * checkDistance;
            targetNormal = -transform.forward;
        }
        else
        {
            targetLocation = hitShoot.point;
            targetNormal = hitShoot.normal;
        }

    }

    /// <summary>
    /// Zero when the aim hits a surface head-on, and on a miss, because the normal is then exactly
    /// -forward.
    /// </summary>
    public virtual Vector3 GetPerpendicular() { return Vector3.Cross(transform.forward, targetNormal); }
    public virtual Vector3 GetTargetPosition() { return targetLocation; }
    public virtual Vector3 GetTargetNormal() { return targetNormal; }
}
