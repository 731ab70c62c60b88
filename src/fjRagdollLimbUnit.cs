/*
 * Ties one physics limb of a frog ragdoll to an animated bone transform. SetRagdollController must
 * run first, because most other methods reach the controller or the bone through it. Resolve
 * copies a bone pose onto the limb, while Reverse copies the limb pose back onto the bone.
 * MarkLimb plus Resolve(_passed) blend from a stored pose toward the bone. Joint, mass and force
 * helpers let the controller carry, pin, release and push limbs, and collisions report hits to the
 * controller and play impact sounds with a one-second cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RootMotion;
using UnityEngine;

[Serializable]
public class fjRagdollLimbUnit : MonoBehaviour
{
	public Transform boneTransform;

	protected Transform bipedBoneTransfrom;

	public HumanBodyBones boneId;

	[Range(0f, 1f)]
	public float blendWeight = 1f;

	private Vector3 boneForward;

	private Vector3 bonePos;

	private Quaternion boneRot;

	protected float maximumMovement = 2f;

	protected fjRagdollController ragdollController;

	protected bool hitActive;

	protected bool hasSounds;

	protected fjFrogSoundPlayer soundPlayer;

	protected CharacterJoint cj;

	protected Vector3 origionalAnchor;

	protected float origionalMass;

	protected float frogScale = 1f;

	public bool hasBoneVisual;

	public Renderer boneVisual;

	protected Vector3 markPosition;

	protected Quaternion markRotation;

	/// <summary>
	/// Starts true so that UnFixBody does nothing until FixBody has pinned the limb; OnJointBreak
	/// sets it back to true.
	/// </summary>
	protected bool jointBroken = true;

	/// <summary>
	/// Disables auto-configured anchors so the anchor recorded here can be rescaled later. It then
	/// triples the mass and keeps the result as the base for SetOrigionalMass, for example mass 1
	/// becomes 3. The limb starts kinematic.
	/// </summary>
	public virtual void Start()
	{
		if (!cj)
		{
			cj = gameObject.GetComponent<CharacterJoint>();
			if (cj)
			{
				cj.autoConfigureConnectedAnchor = false;
				origionalAnchor = cj.connectedAnchor;
			}
		}
		if (rigidbody != null)
		{
			origionalMass = rigidbody.mass * 3f;
			rigidbody.mass = origionalMass;
			rigidbody.drag = 0.1f;
			rigidbody.angularDrag = 0.1f;
			rigidbody.isKinematic = true;
		}
	}

	/// <summary>
	/// Scales both the anchor and the mass from the recorded originals, so repeated calls do not
	/// compound. For example, anchor (0, 0.2, 0) at scale 2 becomes (0, 0.4, 0), and base mass 3
	/// becomes 6.
	/// </summary>
	public virtual void SetScale(float _scale)
	{
		frogScale = _scale;
		if (cj)
		{
			cj.autoConfigureConnectedAnchor = false;
			cj.connectedAnchor = origionalAnchor * frogScale;
		}
		SetOrigionalMass();
	}

	public virtual void SetOrigionalMass()
	{
		if (rigidbody != null)
		{
			rigidbody.mass = origionalMass * frogScale;
		}
	}

	/// <summary>
	/// Ignores scale; SetOrigionalMass restores the scaled mass.
	/// </summary>
	public virtual void SetLightMass()
	{
		if (rigidbody != null)
		{
			rigidbody.mass = 0.1f;
		}
	}

	public virtual bool IsPlayer()
	{
		return !ragdollController.frogData.isNPC;
	}

	public virtual fjFrogData GetFrogData()
	{
		return ragdollController.frogData;
	}

	public virtual Rigidbody GetParentBody()
	{
		return ragdollController.GetParentBody();
	}

	public virtual void PrepareForCarry(fjCharacterRagdollFrog targetFrog)
	{
		ragdollController.PrepareForCarry(targetFrog);
	}

	public virtual void SetForCarry(fjCharacterRagdollFrog targetFrog)
	{
		// Unlike the parameterless overload, this one also stops physics from moving this limb.
		ragdollController.SetForCarry(targetFrog);
		SetKinematic(true);
	}

	public virtual void ReleaseFromCarry(fjCharacterRagdollFrog targetFrog)
	{
		ragdollController.ReleaseFromCarry(targetFrog);
	}

	public virtual void SetForCarry()
	{
		ragdollController.SetMinMass();
	}

	public virtual void DropFrog()
	{
		ragdollController.SetNormalMass();
	}

	public virtual Transform GetBoneTransform()
	{
		return boneTransform;
	}

	/// <summary>
	/// Reads the rigidbody pose only when the body is simulated; otherwise it reads the transform.
	/// </summary>
	public virtual void Reverse()
	{
		if (rigidbody)
		{
			if (rigidbody.isKinematic)
			{
				boneTransform.position = transform.position;
				boneTransform.rotation = transform.rotation;
			}
			else
			{
				boneTransform.position = rigidbody.position;
				boneTransform.rotation = rigidbody.rotation;
			}
		}
		else
		{
			boneTransform.position = transform.position;
			boneTransform.rotation = transform.rotation;
		}
	}

	/// <summary>
	/// Stores the start pose that Resolve(_passed) blends away from.
	/// </summary>
	public virtual void MarkLimb()
	{
		if (rigidbody == null)
		{
			markPosition = transform.position;
			markRotation = transform.rotation;
		}
		else if (rigidbody.isKinematic)
		{
			markPosition = transform.position;
			markRotation = transform.rotation;
		}
		else
		{
			markPosition = rigidbody.position;
			markRotation = rigidbody.rotation;
		}
	}

	public virtual bool IsSubmerged()
	{
		fjBuoyancy buoyancy = gameObject.GetComponent<fjBuoyancy>();
		return buoyancy == null ? false : buoyancy.isFloating;
	}

	public virtual void HitByBullet()
	{
		Debug.Log("dropping hat because hit by bullet");
		// The order is: drop the hat, switch to ragdoll, then kill.
		ragdollController.frogData.GetCharacter().DropHat();
		ragdollController.EnterRagdoll();
		ragdollController.KillMe();
	}

	public virtual void HideLimb()
	{
		if (hasBoneVisual)
		{
			boneVisual.enabled = false;
		}
	}

	public virtual void ShowLimb()
	{
		if (hasBoneVisual)
		{
			boneVisual.enabled = true;
		}
	}

	/// <summary>
	/// A break force and torque of 0 let the character joint break under any load. A limb without a
	/// visual gets a FixedJoint to the same connected body, so it stays rigidly attached after the
	/// break. Both paths tag the limb so it cannot be picked up, and a limb with a body is
	/// reparented under the controller.
	/// </summary>
	public virtual void KillLimb()
	{
		CharacterJoint joint = gameObject.GetComponent<CharacterJoint>();
		if (hasBoneVisual)
		{
			boneVisual.enabled = true;
			gameObject.tag = "nopickup";
			if (joint != null)
			{
				joint.breakForce = 0f;
				joint.breakTorque = 0f;
			}
		}
		else
		{
			gameObject.tag = "nopickup";
			if (joint != null)
			{
				Rigidbody connectedBody = joint.connectedBody;
				joint.breakForce = 0f;
				joint.breakTorque = 0f;
				FixedJoint fixedJoint = gameObject.AddComponent<FixedJoint>();
				fixedJoint.connectedBody = connectedBody;
			}
		}
		if (rigidbody != null)
		{
			gameObject.transform.parent = ragdollController.transform;
		}
	}

	/// <summary>
	/// A blend weight of 0 or below does nothing. Position is eased at twice the rate of rotation:
	/// at _passed 0.5, position gets curve input 1 and rotation gets 0.5.
	/// </summary>
	public virtual void Resolve(float _passed)
	{
		if (!(blendWeight <= 0f))
		{
			float positionWeight = Interp.Float(_passed * 2f, InterpolationMode.OutBack);
			float rotationWeight = Interp.Float(_passed, InterpolationMode.OutBack);
			Vector3 pos = Vector3.Lerp(markPosition, boneTransform.position, positionWeight);
			Quaternion rot = Quaternion.Lerp(markRotation, boneTransform.rotation, rotationWeight);
			Resolve(pos, rot);
		}
	}

	public virtual void Resolve()
	{
		Resolve(boneTransform.position, boneTransform.rotation);
	}

	/// <summary>
	/// A missing or kinematic body is moved through its transform, and a simulated body through its
	/// rigidbody.
	/// </summary>
	public virtual void Resolve(Vector3 pos, Quaternion rot)
	{
		boneForward = boneTransform.forward;
		bonePos = pos;
		boneRot = rot;
		if (rigidbody == null)
		{
			ForcePosition();
		}
		else if (rigidbody.isKinematic)
		{
			ForcePosition();
		}
		else
		{
			ForceRbPosition();
		}
	}

	public virtual Vector3 GetPosition()
	{
		return rigidbody != null ? rigidbody.position : transform.position;
	}

	public virtual Quaternion GetRotation()
	{
		return rigidbody != null ? rigidbody.rotation : transform.rotation;
	}

	public virtual void ForcePosition()
	{
		transform.position = bonePos;
		transform.rotation = boneRot;
	}

	public virtual void ForceRbPosition()
	{
		rigidbody.position = bonePos;
		rigidbody.rotation = boneRot;
	}

	public virtual Rigidbody GetBody()
	{
		Rigidbody result = null;
		if (rigidbody != null)
		{
			result = rigidbody;
		}
		else
		{
			Debug.Log("request for fjRagDollLimbUnit :: GetBody ::null");
			result = null;
		}
		return result;
	}

	public virtual void SetSoundPlayer(fjFrogSoundPlayer sp)
	{
		soundPlayer = sp;
		hasSounds = soundPlayer != null;
	}

	public void SetCollision(bool active)
	{
		gameObject.layer = ((!active) ? LayerMask.NameToLayer("RagdollDeactivated") : LayerMask.NameToLayer("Ragdoll"));
	}

	public void SetKinematic(bool kinematic)
	{
		if (rigidbody != null)
		{
			rigidbody.isKinematic = kinematic;
		}
	}

	public void UseGravity(bool useGravity)
	{
		if (rigidbody != null)
		{
			rigidbody.useGravity = useGravity;
		}
	}

	public void OnJointBreak(float breakForce)
	{
		jointBroken = true;
	}

	public virtual void ReleaseBody()
	{
		// Zero limits make the fixed joint break on the next physics step, which in turn reaches
		// OnJointBreak.
		FixedJoint fixedJoint = (FixedJoint)gameObject.GetComponent(typeof(FixedJoint));
		if (fixedJoint != null)
		{
			fixedJoint.breakForce = 0f;
			fixedJoint.breakTorque = 0f;
		}
	}

	/// <summary>
	/// Reuses an existing fixed joint instead of adding a second one.
	/// </summary>
	public virtual void FixBody(Rigidbody rb)
	{
		FixedJoint fixedJoint = (FixedJoint)gameObject.GetComponent(typeof(FixedJoint));
		if (fixedJoint != null)
		{
			Debug.Log("trying to add fixed joint to limb twice");
		}
		else
		{
			fixedJoint = (FixedJoint)gameObject.AddComponent(typeof(FixedJoint));
		}
		jointBroken = false;
		fixedJoint.connectedBody = rb;
	}

	/// <summary>
	/// Acts only after FixBody and before any break has been reported.
	/// </summary>
	public virtual void UnFixBody()
	{
		if (!jointBroken)
		{
			FixedJoint fixedJoint = (FixedJoint)gameObject.GetComponent(typeof(FixedJoint));
			if (fixedJoint != null && fixedJoint.connectedBody != null)
			{
				fixedJoint.breakForce = 0f;
				fixedJoint.breakTorque = 0f;
			}
		}
	}

	/// <summary>
	/// Needs a rigidbody. The position delta becomes a velocity covering it in one frame: 0.1 over
	/// 0.02 seconds gives 5.
	/// </summary>
	public virtual void Move(Vector3 deltaPosition, Quaternion deltaRotation)
	{
		rigidbody.rotation *= deltaRotation;
		Vector3 velocity = deltaPosition / Time.deltaTime;
		rigidbody.velocity = velocity;
	}

	/// <summary>
	/// Splits the force into direction and size and hands it to fjPhysicsToolBox to apply over 0.1
	/// seconds.
	/// </summary>
	public virtual void AddForce(Vector3 force)
	{
		Vector3 dir = force.normalized;
		float f = force.magnitude;
		if (rigidbody != null)
		{
			StartCoroutine(fjPhysicsToolBox.GetInstance().StartAddingForce(rigidbody, f, 0.1f, dir));
		}
	}

	public virtual void SetVelocity(Vector3 vel)
	{
		if (rigidbody != null)
		{
			rigidbody.velocity = vel;
		}
	}

	public virtual void StartAddingForce(float f, float t, Vector3 dir)
	{
		if (rigidbody != null)
		{
			StartCoroutine(fjPhysicsToolBox.GetInstance().StartAddingForce(rigidbody, f, t, dir));
		}
	}

	public virtual void StartAddingImpactForce(float f, float t, Vector3 dir)
	{
		if (rigidbody != null)
		{
			// Example: mass 6 gives (6 - 2) / 8 = 0.5, halving both force and duration; mass 2 or
			// less gives 0.
			float massFactor = (rigidbody.mass - 2f) / 8f;
			massFactor = ((!(massFactor >= 0f)) ? 0f : massFactor);
			StartCoroutine(fjPhysicsToolBox.GetInstance().StartAddingForce(rigidbody, f * massFactor, t * massFactor, dir));
		}
	}

	/// <summary>
	/// Speeds above 1 are reported to the controller. Above 5, hitting another part of this frog's
	/// own character only drops the hat. Hits during the one-second cooldown, and Ragdoll-layer
	/// hits while not in ragdoll, are ignored. Otherwise an impact sound plays.
	/// </summary>
	public virtual IEnumerator OnCollisionEnter(Collision collisionInfo)
	{
		ContactPoint contact = collisionInfo.contacts[0];
		float colMag = collisionInfo.relativeVelocity.magnitude;
		GameObject hitGO = contact.otherCollider.gameObject;
		if (!(colMag <= 1f))
		{
			ragdollController.beenHit(colMag, contact.point);
		}
		if (!(colMag <= 5f))
		{
			if (contact.otherCollider.attachedRigidbody && fjScan.IsFrog(contact.otherCollider.attachedRigidbody.gameObject) && GetFrogData().GetCharacter().IsPartOfFrog(contact.otherCollider.attachedRigidbody))
			{
				Debug.Log("dropping hat because limb hit frog");
				GetFrogData().GetCharacter().DropHat();
				yield break;
			}
			if (hitActive)
			{
				yield break;
			}
			if (!ragdollController.IsRagdoll() && hitGO.layer == LayerMask.NameToLayer("Ragdoll"))
			{
				yield break;
			}
			hitActive = true;
			if (soundPlayer)
			{
				Quaternion rot;
				string tag = hitGO.tag;
				if (tag == "ElectricFence")
				{
					rot = Quaternion.FromToRotation(Vector3.up, hitGO.transform.forward);
					soundPlayer.makeImpactSoundSpace(colMag, contact.point, rot);
				}
				else if (tag == "TargetSurface")
				{
					// Up follows the contact normal, and forward is perpendicular to both the
					// normal and the incoming direction.
					rot = Quaternion.LookRotation(Vector3.Cross(-collisionInfo.relativeVelocity.normalized, contact.normal), contact.normal);
					soundPlayer.MakeImpactWall(colMag, contact.point, rot);
				}
				else
				{
					rot = Quaternion.LookRotation(Vector3.Cross(-collisionInfo.relativeVelocity.normalized, contact.normal), contact.normal);
					soundPlayer.makeImpactSound(colMag, contact.point, rot);
				}
			}
			yield return new WaitForSeconds(1f);
			hitActive = false;
		}
	}

	/// <summary>
	/// Caches the matching animator bone. It retags player limbs on NPC frogs, then marks the limb
	/// and snaps it to its bone.
	/// </summary>
	public void SetRagdollController(fjRagdollController rc)
	{
		ragdollController = rc;
		bipedBoneTransfrom = rc.GetAnimator().GetBoneTransform(boneId);
		if (gameObject.tag == "Playerlimb" && ragdollController.frogData.isNPC)
		{
			gameObject.tag = "NPCLimb";
		}
		MarkLimb();
		Resolve();
	}

	/// <summary>
	/// Applies the rotation at once and sets a velocity that reaches the target within one frame.
	/// </summary>
	public void MoveToPosition(Vector3 pos, Quaternion rot)
	{
		Vector3 deltaPosition = -rigidbody.position + pos;
		Quaternion inverseRotation = Quaternion.Inverse(rigidbody.rotation);
		Quaternion deltaRotation = inverseRotation * rot;
		rigidbody.rotation *= deltaRotation;
		Vector3 velocity = deltaPosition / Time.deltaTime;
		rigidbody.velocity = velocity;
	}

	public void Resolve2()
	{
		Quaternion rotation = boneTransform.rotation;
		Quaternion inverseRotation = Quaternion.Inverse(rigidbody.rotation);
		Quaternion deltaRotation = inverseRotation * rotation;
		// Torque scales with the Euler angles of the rotation difference, times mass and 1000.
		rigidbody.AddTorque(deltaRotation.eulerAngles * rigidbody.mass * 1000f);
	}
}
