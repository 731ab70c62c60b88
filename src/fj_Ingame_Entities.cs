/*
 * Unity components for riding and bumping. fjPigModifier and fjPigSadle respond to
 * ActivatePlayerControl and DeactivatePlayerControl calls that carry a Hashtable holding "frog"
 * and "placement". The modifier forwards these calls to an fjFrogData found up the hierarchy, and
 * the saddle switches its colliders between trigger and solid. fjTreadMill pushes every rigidbody
 * touching it while physics is not frozen. fjCharacterBumper is a sphere body pulled back toward a
 * rest point relative to parentBody; it keeps an offset that other code reads and passes hard
 * impacts to the ragdoll character.
 */
using System.Globalization;
using UnityEngine;

[System.Serializable]
public class fjPigModifier : MonoBehaviour
{
	public fjFrogData frogData;

	public bool isFrog;

	public virtual void ActivatePlayerControl(System.Collections.Hashtable _data)
	{
		// fjFrogData is found by scanning upward from this transform and is cached in the field,
		// so later calls skip the scan.
		if (!frogData) frogData = fjFrogData.ScanUpwardForFrogData(transform);
		frogData.ActivatePlayerControl(_data);
		// The table must carry "frog" and "placement"; values of other types throw an invalid cast.
		fjFrogData riderData = (fjFrogData)_data["frog"];
		fjFrogPlacement placement = (fjFrogPlacement)_data["placement"];
		if (!frogData) frogData = gameObject.GetComponent<fjFrogData>();
		fjFrogSystem frog = frogData.frog;
		// Only modifiers with isFrog false set the animation minimum speed to 0.2, and nothing in
		// DeactivatePlayerControl resets it.
		if (!isFrog)
		{
			fjCharacterAnimationFrog characterAnimationFrog = frog.fAnimation;
			characterAnimationFrog.minimumSpeed = 0.2f;
		}
	}

	public virtual void DeactivatePlayerControl(System.Collections.Hashtable _data)
	{
		if (!frogData) frogData = fjFrogData.ScanUpwardForFrogData(transform);
		frogData.DeactivatePlayerControl(_data);
		fjFrogData riderData = (fjFrogData)_data["frog"];
		fjFrogPlacement placement = (fjFrogPlacement)_data["placement"];
	}

	public virtual void Main()
	{
	}
}

[System.Serializable]
public class fjPigSadle : MonoBehaviour
{
	public Collider[] cols;

	public virtual void Start()
	{
		foreach (Collider collider in cols)
		{
			// The colliders start as triggers so nothing bumps into the saddle until a rider takes
			// control, which makes them solid.
			collider.isTrigger = true;
		}
	}

	public virtual void ActivatePlayerControl(System.Collections.Hashtable _data)
	{
		fjFrogData riderData = (fjFrogData)_data["frog"];
		fjFrogPlacement placement = (fjFrogPlacement)_data["placement"];
		foreach (Collider collider in cols)
		{
			collider.isTrigger = false;
		}
	}

	public virtual void DeactivatePlayerControl(System.Collections.Hashtable _data)
	{
		fjFrogData riderData = (fjFrogData)_data["frog"];
		fjFrogPlacement placement = (fjFrogPlacement)_data["placement"];
		foreach (Collider collider in cols)
		{
			collider.isTrigger = true;
		}
	}

	public virtual void Main()
	{
	}
}

[System.Serializable]
public class fjTreadMill : MonoBehaviour
{
	public bool useCustomDirection;

	public Vector3 direction;

	public float forwardFactor;

	public bool useMassFactor;

	public bool fromSurface;

	public float speed;

	public fjTreadMill()
	{
		// With forwardFactor at -1 the default push runs along the object's backward axis, and
		// fromSurface true selects the contact-point force.
		forwardFactor = -1f;
		fromSurface = true;
		speed = 1f;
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
		// Force is added once per contact point, so a body touching at four points gets four times
		// the push.
		foreach (ContactPoint contactPoint in col.contacts)
		{
			if (col.rigidbody != null)
			{
				Vector3 force = transform.forward * forwardFactor;
				if (useCustomDirection)
				{
					force = direction;
				}
				// For example, with useMassFactor and mass 20, mag becomes 2. With speed 1, the
				// surface path then adds a force of length 20 per contact, and the other path adds
				// 300.
				float mag = 1f;
				if (useMassFactor)
				{
					mag = col.rigidbody.mass / 10f;
				}
				if (fromSurface)
				{
					// Applying force at the contact point can also spin the body, unlike the plain
					// AddForce below.
					col.rigidbody.AddForceAtPosition(force * speed * 10f * mag, contactPoint.point);
				}
				else
				{
					col.rigidbody.AddForce(force * speed * 150f * mag);
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}

[System.Serializable]
public class fjCharacterBumper : MonoBehaviour
{
	/// <summary>
	/// parentBody is the body this bumper follows, taken from the parent's rigidbody in Awake when
	/// left unassigned.
	/// </summary>
	public Rigidbody parentBody;

	protected fjFrogData frogData;

	protected Vector3 origionalPositionDifference;

	protected Quaternion origionalRotationalDifference;

	protected Vector3 origionalLocation;

	protected Vector3 offsetLocationLocation;

	protected Vector3 bumperOffset;

	protected ConfigurableJoint configurableJoint;

	protected bool lefthand;

	protected bool righthand;

	public Transform leftHandPos;

	public Transform rightHandPos;

	public Transform offsetTarget;

	public Transform displayOffset;

	public float maxVelocity;

	public float maxBumperOffset;

	public float killBumperOffset;

	public float angleForce;

	public bool updateBody;

	protected SphereCollider sphereCollider;

	protected float startRadius;

	protected float effectFactor;

	protected float effectTarget;

	protected fjCharacterRagdollFrog character;

	public fjCharacterBumper ()
	{
		bumperOffset = new Vector3(0f, 0f, 0f);
		maxVelocity = 0.1f;
		maxBumperOffset = 0.5f;
		killBumperOffset = 0.6f;
		angleForce = 6f;
		updateBody = true;
	}

	public virtual fjFrogData GetFrogData ()
	{
		return frogData;
	}

	public virtual void Awake ()
	{
		if (parentBody == null && transform.parent.rigidbody != null)
		{
			parentBody = transform.parent.rigidbody;
		}
		if (parentBody == null)
		{
			Debug.Log("WARNING : fjCharacterBumper  parentBody not asigned");
		}
		// A SphereCollider is required on this object, and its starting radius is the baseline
		// that SetScale multiplies.
		sphereCollider = (SphereCollider)GetComponent(typeof(SphereCollider));
		configurableJoint = (ConfigurableJoint)GetComponent(typeof(ConfigurableJoint));
		startRadius = sphereCollider.radius;
	}

	public virtual void Start()
	{
		if (!frogData) frogData = fjFrogData.ScanUpwardForFrogData(transform);
		fjFrogSystem frog = frogData ? frogData.frog : null;
		// If no fjFrogData is found, Start returns early and leaves character, the ignored
		// collision and the rest offsets unset.
		if (!(bool)frogData)
		{
			Debug.Log("NO PLAYER DATA FOUND " + frogData);
			return;
		}
		character = (fjCharacterRagdollFrog)frog.fCharacter;
		// The bumper must not collide with the body it follows.
		Physics.IgnoreCollision(parentBody.collider, collider);
		origionalPositionDifference = transform.localPosition;
		origionalRotationalDifference = parentBody.rotation;
		origionalLocation = transform.localPosition;
		offsetLocationLocation = parentBody.transform.TransformDirection(offsetTarget.position - transform.position);
	}

	public virtual Rigidbody GetBody ()
	{
		return rigidbody;
	}

	public virtual void UpdateBumperMove ()
	{
		// The rest point is parentBody's position plus the original local offset rotated by the
		// parent's orientation. MoveTowards caps each step at 0.5 units, so a bumper 2 units away
		// moves 0.5 per call.
		Vector3 restOffset = parentBody.transform.TransformDirection(origionalPositionDifference);
		Vector3 restPoint = parentBody.position + restOffset;
		restPoint = Vector3.MoveTowards(rigidbody.position, restPoint, 0.5f);
		rigidbody.MovePosition(restPoint);
		bumperOffset = parentBody.transform.TransformDirection(transform.localPosition - origionalLocation);
	}

	public virtual void  HitExplosion ()
	{
		parentBody.gameObject.SendMessage("HitExplosion", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Fix ()
	{
		// Fix turns the bumper kinematic and collision-free and snaps it to its original local
		// pose. Release restores the physics flags but leaves the pose alone.
		rigidbody.isKinematic = true;
		rigidbody.detectCollisions = false;
		transform.localPosition = origionalLocation;
		transform.localRotation = Quaternion.identity;
	}

	public virtual void Release ()
	{
		rigidbody.isKinematic = false;
		rigidbody.detectCollisions = true;
	}

	public virtual float EffectFactor ()
	{
		return effectFactor;
	}

	public virtual void UpdateBumper ()
	{
		Vector3 restOffset = parentBody.transform.TransformDirection(origionalPositionDifference);
		Vector3 restPoint = parentBody.position + restOffset;
		Vector3 pull = (-rigidbody.position) + (restPoint);
		// effectFactor eases toward effectTarget, which is 1 on contact and 0 on exit. At a
		// deltaTime of 0.02 it closes 20% of the gap per call.
		effectFactor = Mathf.Lerp(effectFactor, effectTarget, Time.deltaTime * 10f);
		if (updateBody)
		{
			// The pull toward the rest point is clamped, so a gap of 0.3 still yields a force of
			// only maxVelocity, 0.1 by default.
			if (!(pull.magnitude <= maxVelocity))
			{
				pull = pull.normalized * maxVelocity;
			}
			Vector3 up = parentBody.transform.up;
			float angle = Vector3.Angle(transform.up, up);
			Vector3 torqueAxis = Vector3.Cross(transform.forward, up);
			// The torque grows with the angle in degrees between the bumper's up and the parent's
			// up, times angleForce.
			rigidbody.AddTorque(torqueAxis * angle * angleForce);
			rigidbody.AddForce(pull);
		}
		// The offset is the world vector from displayOffset to offsetTarget. Its y is capped at
		// 0.15 from above only, then its length is capped. For example, (0,0.4,0.6) becomes
		// (0,0.15,0.6), length about 0.62, and is scaled to 0.5.
		bumperOffset = (-displayOffset.position) + (offsetTarget.position);
		bumperOffset.y = ((!(bumperOffset.y <= 0.15f)) ? 0.15f : bumperOffset.y);
		if (!(bumperOffset.magnitude <= maxBumperOffset))
		{
			bumperOffset = bumperOffset.normalized * maxBumperOffset;
		}
	}

	public virtual void Move (Vector3 deltaPosition, Quaternion deltaRotation)
	{
		rigidbody.rotation = rigidbody.rotation * deltaRotation;
	}

	public virtual void SetScale (float s)
	{
		// The radius moves toward s times startRadius by at most 4 units per second.
		sphereCollider.radius = Mathf.MoveTowards(sphereCollider.radius, s * startRadius, 4f * Time.deltaTime);
	}

	public virtual bool SetLeftHand ()
	{
		return lefthand;
	}

	public virtual bool SetRightHand ()
	{
		return righthand;
	}

	public virtual Vector3 GetLeftHandPos ()
	{
		return leftHandPos.position;
	}

	public virtual Quaternion GetLeftHandRot ()
	{
		return leftHandPos.rotation;
	}

	public virtual Quaternion GetRightHandRot ()
	{
		return rightHandPos.rotation;
	}

	public virtual Vector3 GetRightHandPos ()
	{
		return rightHandPos.position;
	}

	public virtual Vector3 GetHorizontalOffset ()
	{
		return new Vector3(bumperOffset.x, bumperOffset.y, bumperOffset.z);
	}

	public virtual Vector3 GetVerticalOffset ()
	{
		float m_y = bumperOffset.y;
		return new Vector3(0f, m_y, 0f);
	}

	public virtual Vector3 GetOffset ()
	{
		return bumperOffset;
	}

	public virtual void HitByBullet ()
	{
		character.HitByBullet();
	}

	public virtual void OnCollisionEnter (Collision collisionInfo)
	{
		effectTarget = 1f;
		// Only the first contact is examined. Static colliders need a relative speed above 10,
		// frogs always pass the force on, and other bodies pass it on only when their own speed,
		// not the relative speed, exceeds 5.
		ContactPoint contactPoint = collisionInfo.contacts[0];
		float magnitude = collisionInfo.relativeVelocity.magnitude;
		if (contactPoint.otherCollider.attachedRigidbody == null)
		{
			if (!(magnitude <= 10f))
			{
				Debug.Log("Frog Collision solid Bump[er]::" + frogData.isNPC + " colMag:" + magnitude.ToString(CultureInfo.InvariantCulture) + "  with::" + contactPoint.otherCollider.name);
				character.TransferForceToRagdoll(magnitude, 0.1f, collisionInfo.relativeVelocity.normalized);
			}
		}
		else if (fjScan.IsFrog(contactPoint.otherCollider.attachedRigidbody.gameObject))
		{
			Debug.Log("Frog Collision DROP HAT Bump[er]::" + frogData.isNPC + " colMag:" + magnitude.ToString(CultureInfo.InvariantCulture) + "  with::" + contactPoint.otherCollider.attachedRigidbody.name);
			Debug.Log("dropping hat because bumper hit frog");
			// Unlike HitExplosion, this SendMessage uses the default option, so Unity reports an
			// error if nothing on the parent handles DropHat.
			transform.parent.gameObject.SendMessage("DropHat");
			character.TransferForceToRagdoll(magnitude, 0.1f, collisionInfo.relativeVelocity.normalized);
		}
		else if (!(contactPoint.otherCollider.attachedRigidbody.velocity.magnitude <= 5f))
		{
			Debug.Log("Frog Collision RB Bump[er]::" + frogData.isNPC + " colMag:" + magnitude.ToString(CultureInfo.InvariantCulture) + "  with::" + contactPoint.otherCollider.name);
			character.TransferForceToRagdoll(magnitude, 0.1f, collisionInfo.relativeVelocity.normalized);
		}
	}

	public virtual void OnCollisionExit (Collision collisionInfo)
	{
		// Clearing the target lets UpdateBumper ease effectFactor back toward 0.
		effectTarget = 0f;
	}
}
