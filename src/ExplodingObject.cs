/*
 * On a triggering hit, spawns an explosion effect, pushes every rigidbody within four units
 * outward, and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class ExplodingObject : PhysicsObject
{
	public string explosionObject = "explosions/boom_explosion";
	public GameObject explosion;
	protected bool hasExploded;
	public override void Start ()
	{
		// The prefab path is loaded only when no explosion was assigned.
		if(!explosion)
			explosion = (GameObject) Resources.Load(explosionObject);
	}
	
	public override void actionTriggered(float colMag)
	{
		Vector3 pos = transform.position;
		if(!hasExploded)
			Instantiate(explosion, pos, transform.rotation);
		
		float radius = 4;
		
		Collider[] colliders = Physics.OverlapSphere(pos, radius);
		
		foreach(Collider hit in colliders) {
			if (hit.rigidbody != null) {			
				hit.rigidbody.AddExplosionForce(1500*hit.rigidbody.mass, pos, radius);
			}
		}
		
		Destroy(gameObject);
	}
	
}
