/*
 * Turns attack button presses into melee attacks on a character's Animator. Attack is the entry
 * point: the first press starts a fight by installing the fight controller, and later presses
 * queue another hit by holding the animator's "Attack" integer at 1. The current attack is read
 * from the names of the layer-0 animator states. An animation event calls MakeImpact partway
 * through the swing, and that pushes objects on the punchable layers. Start must run before
 * Attack, because it fills frogData, characterController and animator.
 */
using UnityEngine;
using System;

[System.Serializable]
public class fjCombatController : MonoBehaviour
{
	protected fjCharacterRagdollFrog characterController;
	protected fjCharacterAnimationFrog characterAnimation;

	public RuntimeAnimatorController defaultFightController;

	protected Animator animator;
	protected int contactHits;

	protected int attack;
	protected string currentAttackName="Finished";
	public bool isFighting;

	public fjFrogData frogData;
	public float minButtonRepeat=0.2f;
	/// <summary>
	/// Set by a press during a fight; it keeps "Attack" at 1 on frames without a press until the
	/// animator enters a different attack state.
	/// </summary>
	protected bool isHitQueued;

	protected float lastHitTime;
	protected bool hasPunched;	//Used for attacking

	/// <summary>
	/// Starts as "null" so that the first recognised attack counts as a change. A "non" result
	/// never replaces it, so it keeps the last attack seen.
	/// </summary>
	protected string currentState="null";
	public LayerMask punchableLayers;
	public AnimationClip[] forceClip;

	public virtual bool IsFighting()
	{
		return(isFighting);
	}

	public virtual void Start ()
	{

		// Every clip in forceClip gets a MakeImpact event at 0.6 seconds, so knockback fires
		// partway through the swing, not when the button is pressed; a clip shared with another
		// fighter that already has it gets no second one.
		AnimationEvent evt=new AnimationEvent();
		evt.functionName="MakeImpact";
		evt.time=0.6F;
		for(var i=0;i<forceClip.Length;i++){
			if(!System.Array.Exists(forceClip[i].events, e => e.functionName==evt.functionName && e.time==evt.time))
				forceClip[i].AddEvent(evt);
			}

		// Without an assigned frogData, the component searches upward from its own transform for
		// one.
		if(!frogData){
		frogData=fjFrogData.ScanUpwardForFrogData(transform);
			}
		characterController = frogData.GetCharacter();
	
		characterAnimation = gameObject.GetComponent<fjCharacterAnimationFrog>();
		animator = characterAnimation.GetAnimator();

		characterAnimation.SetFightRunTimeAnimationController(defaultFightController);
	}


	public virtual string GetAttackName()
	{
		// The states are checked in priority order. The punch states also match while the animator
		// is transitioning into them, but Pound and Overhead match only once they are current.
		var attackName=(
			(animator.GetCurrentAnimatorStateInfo(0).IsName("RoundPunchRH") || animator.GetNextAnimatorStateInfo(0).IsName("RoundPunchRH")?"RoundPunchRH":
			(animator.GetCurrentAnimatorStateInfo(0).IsName("PunchRH") || animator.GetNextAnimatorStateInfo(0).IsName("PunchRH")?"PunchRH":
			(animator.GetCurrentAnimatorStateInfo(0).IsName("RoundPunchLH") || animator.GetNextAnimatorStateInfo(0).IsName("RoundPunchLH")?"RoundPunchLH":
			(animator.GetCurrentAnimatorStateInfo(0).IsName("PunchLH") || animator.GetNextAnimatorStateInfo(0).IsName("PunchLH")?"PunchLH":
			(animator.GetCurrentAnimatorStateInfo(0).IsName("Pound")?"Pound":
			(animator.GetCurrentAnimatorStateInfo(0).IsName("Overhead")?"Overhead":"non")
				))))));
		return(attackName);
	}

	public virtual bool HasCurrentStateChanged()
	{
		var newState=GetAttackName();
		return(
			(currentState == "null" && newState != "non")
			||
			(currentState != newState && newState !="non")
		);
	}

	public virtual void StartFighting()
	{
		isFighting=true;
		animator.runtimeAnimatorController=defaultFightController;
	}

	public virtual void FinishFighting()
	{
		animator.SetInteger("Attack", 0);
		isFighting=false;
		characterAnimation.ResetController();
	}

	public virtual void MakeImpact()
	{
		hasPunched=true;
		// The attack is read when the event fires, so it is the attack playing at that point of
		// the clip.
		ApplyImpact(GetAttackName());
	}

	public virtual void ApplyImpact(string type)
	{
		float radius=1.5f;
		float power=2.0f;
		float upForce=250.0f;

		// Pound, Overhead and "non" take the same defaults as the plain punches.
		switch(type){
		case "RoundPunchRH":
		case "RoundPunchLH":
			radius=2.0f;
			power=3.0f;
			upForce=400;
			break;
		case "PunchRH":
		case "PunchLH":

			break;

			}

		// The centre sits 1.5 units up and radius units behind the character. For example, a round
		// punch at the origin facing +z places it at (0, 1.5, -2).
		Vector3 explosionPos=characterController.transform.position + new Vector3(0,1,0)*1.5F - characterController.transform.forward*radius;
		characterController.InvincibleLayer();
		fjPhysicsToolBox.GetInstance().ImpactExplosion( explosionPos, characterController.transform.forward, radius, power, upForce, 0.2f, 0, punchableLayers);
		characterController.Avatar();

	}

	//Attack
	public virtual bool Attack()
	{
		var isAttackButtonPressed=fjButtonControls.GetInstance().GetAction3Down(frogData.playerNum) || Input.GetButtonDown("Fire1");

		// Entering a new attack state clears the queued hit, so each queued press carries into one
		// following attack.
		if(HasCurrentStateChanged()){
			currentState=GetAttackName();
			isHitQueued=false;
			hasPunched=false;
		}

		if(isAttackButtonPressed)
		{
			if(!IsFighting()){
				StartFighting();
				animator.SetInteger("Attack", 1);
				isHitQueued=false;
				hasPunched=false;
				
			}else{
				// A press during a fight only queues the next hit.
				isHitQueued=true;
				animator.SetInteger("Attack", 1);
				hasPunched=false;
			}
			
		}
		else
		{
			// Example: a press during PunchRH keeps "Attack" at 1. Once PunchLH starts, the queue
			// is cleared, and the next frame without a press sets it back to 0.
			if(!isHitQueued)
				animator.SetInteger("Attack", 0);
			if(HasFinishedFight())
			FinishFighting();
		}
		return(IsFighting());
	}

	public virtual void ApplyHitForce()
	{
	}

	public virtual void ResetAttack()
	{
		contactHits=0;
	}

	public virtual void StartAttack()
	{
	}

	public virtual bool HasFinishedFight()
	{
		return(
			animator.GetCurrentAnimatorStateInfo(0).IsName("Finish")
			||
			animator.GetNextAnimatorStateInfo(0).IsName("Finish")
		);
	}

}
