using UnityEngine;
[System.Serializable]
public class fjBullet : MonoBehaviour
{
	//effect when bullet hits somthing 
	public float impactRadius=0.2f;
	//speed of bullet
	public float flightSpeed = 1;
	//layers bullet collides with
	public LayerMask shootLayers;
	public LayerMask heatSeekLayers;
	//max distance bullet travels until despawning
	public  float shotRange = 500.0f;
	//max number of ricochets, if 0, bullet will despawn on hitting the first object
	public int maxRicochet;
	//when a bullet hits the surface at an angle less that this value, it will ricochet and not impact the surface 
	public float minRicochetAngle = 45;
	public AudioSource[] ricochetSounds;
	public GameObject[] impacts;
	//time delay before bullet disappears
	public float removalDelay = 3;
	//true is rocket, bullet explodes
	public bool useExplosion;
	public float explosiveForce = 1;
	public float explosionRadius = 1;
	//true is bullet is pushed
	public bool useImpactForce = true;
	public float impactForce = 1;
	protected int impactId;
	
	protected int ricochet;
	protected float  checkDistance;
	protected Vector3 flightVector;
	protected Vector3 nextFlightVector;
	protected bool inFlight = true ;
	
	protected Vector3 lastLoc, newLoc;
	protected fjAutoTrail trail;
	
	protected float flightDist;
	public bool fixOnImpact=false;
	public Rigidbody bulletBody;
	protected Rigidbody targetRB;
	protected bool waitAFrame;
	public bool isLazer;
	public float detectRadius = 3;
	public float detectDistance = 250;
	public float detectionPower = 10.0f;
	protected bool hasTarget =false;
	

	public  virtual void Start ()
	{
		//set up the impacts
		if (impacts.Length < 1) impactId = -1; 
		else impactId= 0;
		
		//set up flight path vector 
		flightVector =  transform.forward;
		nextFlightVector = flightVector;
		
		//vector used to determine bullet direction 
		lastLoc =  transform.position;
		newLoc =  transform.position + flightVector;
		
		trail = gameObject.GetComponent<fjAutoTrail>();
		if(bulletBody!=null)
		  {
			bulletBody.isKinematic = true;
			// will switch on once bullet hits
			bulletBody.detectCollisions = false;
		  }
	}
	
	public virtual void FixedUpdate ()
	{
            
            if (!inFlight) return;
               
		waitAFrame=false;
		//distance for ray cast -from current frame to next frame
		checkDistance = flightSpeed * 100 * Time.deltaTime;	
		
		//set the bullets next flight plan
		 flightVector = nextFlightVector;
		
		//go nothing ahead of the bullet	
		DetectForward ();
		// DetectForward may already have ended the bullet or changed its path, so the position is
		// not advanced after a hit that stops it.
		if(waitAFrame) return;
		if (!inFlight)  return; 
		   
		//update the position of bullet
		lastLoc = transform.position;
		// Each fixed step moves the bullet checkDistance along flightVector, so with flightSpeed 1
		// and a 0.02 s step it travels 1 x 100 x 0.02 = 2 units per step.
		transform.position = transform.position+checkDistance*flightVector;
		flightDist+=checkDistance;
		
		// shotRange is halved on each ricochet, so a bounced bullet runs out of range sooner.
		if(flightDist>shotRange) EndBullet();
		else
		{
		  newLoc =  transform.position;
		  //don't check the direction if it only has to go a few cm
		  if(flightDist>2)CheckDirection();
		}
		  
		
	}
	
	//check for explosive force 
	public virtual  void ExplosiveForce()
	{
		if (!useExplosion) return;
		
			fjPhysicsToolBox.GetInstance().PointExplosion(transform.position,0,explosionRadius,40,0.2f,0.0f);
		
		
	}

	//calculate which method to call depending on if it is a raycast, collision style bullet
	public virtual void DetectForward ()
	{
		//get a rayfrom slightly behind bullet going far ahead of bullet
		Ray  forwardRay = new Ray(transform.position-flightVector*impactRadius,flightVector);
		RaycastHit hit= new RaycastHit();
		
		if( Physics.SphereCast(forwardRay,impactRadius,out hit,checkDistance,shootLayers))
		{
			//get the rotation vector needed for papering impact
			Quaternion hitRot = Quaternion.LookRotation( Vector3.Cross(-flightVector,hit.normal),hit.normal);
                        GameObject impactAnim=null;
			
			// ricochet counts every hit, so the bullet bounces at most maxRicochet times.
			ricochet ++;
			
			//check the ricochet angle 
			float ricochetAng = Vector3.Angle(-flightVector,hit.normal);
			
			// in the motion the bullet will hit the surface at
			bool isImpact = false;
			bool isRug = false;
			Rigidbody hitBod = hit.collider.attachedRigidbody;
			if (fixOnImpact)
			{
				if(hitBod)
				{
				  if(bulletBody!=null)
				  {
					//move it into position				
					bulletBody.transform.position = hit.point - hit.normal*0.2f;
					  
					bulletBody.isKinematic = false;
					bulletBody.velocity = new Vector3(0,0,0);
					bulletBody.angularVelocity = new Vector3(0,0,0);
					//switch on collisions again after bullet enter rigidbody
					bulletBody.detectCollisions = true;
					

					//connect to hit body
					FixedJoint fj  = hitBod.gameObject.AddComponent<FixedJoint>();
					fj.connectedBody = bulletBody;

				  }
				}
                                else if(bulletBody!=null)
				{
				  //need to put the bullet body place and just end it
                                  bulletBody.detectCollisions = true;
				  if(ricochetAng > minRicochetAngle) 
				  {
					  //add impulse away from hit point
					  bulletBody.isKinematic = false;
                                          bulletBody.position=hit.point+hit.normal*0.1f;
				  }
					else bulletBody.transform.position = hit.point - hit.normal*0.2f;


				}
				
				
			}
			
			// see if its a rug
			
			if(hit.collider.attachedRigidbody == null) 
			{
				isImpact = true;
				isRug = true;
			}
			else 
			{
				hitBod.gameObject.SendMessage("HitByBullet",SendMessageOptions.DontRequireReceiver);
				if(isLazer) 
				{
					isImpact = true;
				        isRug = true;
				}
				if(!fixOnImpact)
				{
				  //move the bullet to the impact point 
				  transform.position = hit.point;
				  //and act like its attached to the body
				  transform.parent = hitBod.transform;
				}
				if (useImpactForce) StartCoroutine(fjPhysicsToolBox.GetInstance().StartAddingForcePosition(hit.collider.attachedRigidbody,impactForce*1,0.4f,-hit.normal,hit.point));
			}
			
			// check to see if we are at the max ricochets or the ricochet angle is too great
			// reflect it off if needed 
			if ( ricochet > maxRicochet || ricochetAng<minRicochetAngle  || !isImpact)
			{
				
				ExplosiveForce();
					EndBullet ();
			
					//use the preset impact graphic effect	
					if(impactId >-1) impactAnim= (GameObject) Object.Instantiate(impacts[impactId],hit.point,hitRot);
				
			}
			else
			{
				// Shortens this step to the hit distance so the bullet stops at the surface before
				// bouncing.
				checkDistance = hit.distance;
			
				// Rotating the reversed direction 180 degrees about the normal mirrors it across
				// the surface; for example an incoming (1,-1,0) against normal (0,1,0) leaves as
				// (1,1,0).
				Quaternion normalRotation = Quaternion.AngleAxis(180, hit.normal);
				nextFlightVector = normalRotation*-flightVector;
				//weaking the bullet after a hit 
				shotRange/=2;
				flightSpeed/=2;
				
					//use the preset impact graphic effect
					if(impactId>-1)impactAnim= (GameObject) Object.Instantiate(impacts[impactId],hit.point,hitRot);
			
			
			
			//create a sound bite based on array
			if (ricochetSounds!=null && ricochetSounds.Length>0)
			{
				int selected = Random.Range(0,ricochetSounds.Length);
				ricochetSounds[selected].Play();
			}
			}
			
			
		}
		
	}
	
	public virtual void EndBullet ()
	{
		// Guards against ending twice, which would restart the trail end and the delayed destroy.
		if (!inFlight) return;
		inFlight = false;
		//end the bullet trail
		if (trail!=null) StartCoroutine(trail.End());
		Destroy(gameObject,removalDelay);
		
	}

	public virtual void CheckDirection()
	{
		if(hasTarget)
		  {
			// The target is dropped if its rigidbody has been destroyed.
			if(!targetRB) hasTarget=false;
			else
		   	{
				//check the angle between your forward location and the targets
				
				float targetAng = Vector3.Angle(flightVector,-transform.position+targetRB.position);
				//lost target
				if(targetAng>30) hasTarget = false;			
			}
		  }
		
		if(!hasTarget)
		  {
			//get a direct ray from bullet forward to find an object
			RaycastHit hit= new RaycastHit();
			Ray  forwardRay = new Ray(transform.position,flightVector);
			if(Physics.Raycast(forwardRay,out hit,detectDistance,heatSeekLayers))
			{
				targetRB = hit.collider.attachedRigidbody;
				if(targetRB!=null) Debug.Log("get target "+targetRB.gameObject.name);
				hasTarget = true;
			}
			//now if you didn't find a target check a cone ahead of bullet
			if( !targetRB && Physics.SphereCast(forwardRay,detectRadius,out hit,detectDistance,heatSeekLayers))
			{
				
				targetRB = hit.collider.attachedRigidbody;
				
				hasTarget = true;
			  }
		  }
		if(hasTarget && targetRB)
		  {
			//find the direction from the bullet to the target 
	 		Vector3 dirFromBulletToTarget = -transform.position+targetRB.position;
			//this will smoothly adjust the flight vector toward the new target
			
			 nextFlightVector= Vector3.Lerp(flightVector,dirFromBulletToTarget.normalized,Time.deltaTime*detectionPower);

		  }
	}
	
	
	public virtual void Main()
	{
	}
}
