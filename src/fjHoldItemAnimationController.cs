/*
 * Plays a held item's attack animation and passes each hit to the frog. Each frame, an action
 * press sets the animator's attack integer to 1; OnStartAttack sets it back to 0, and
 * OnApplyAttack passes this component to the target frog's ApplyImpact. Until SetTargetFrog is
 * called, hits are ignored.
 */
using UnityEngine;

[System.Serializable]
public class fjHoldItemAnimationController : MonoBehaviour
{
	public Animator animator;
	public fjHoldAnimationType type = fjHoldAnimationType.NONE;
	public Transform fixTransform;
	public fjRagdollLimbUnit attachLimb;
	
	public float impactRadius = 1.5f;
	public float impactReach = 2f, impactStrength = 250f;
	
	protected fjFrogCarriedItem targetObject;
	protected fjCharacterRagdollFrog targetFrog;
	
	public virtual void  Start ()
	{	
		if (!animator)
			animator = gameObject.GetComponent<Animator>();
	}
	
	public virtual void  SetTargetFrog ( fjCharacterRagdollFrog _frog  )
	{
		targetFrog = _frog;
	}
	
	public virtual fjRagdollLimbUnit GetAttachLimb ()
	{
		return attachLimb;
	}
	
	public virtual Transform  GetLeadTransform ()
	{
		return fixTransform;
	}
	
	public virtual void Update()
	{
		//frogController action button
		bool action = fjButtonControls.GetInstance().GetAction3Down(1);
		
		if (!action)
		{
			action = Input.GetButtonDown("Fire1");
		}
		
		if(action)
		{
			LaunchAttack();
		}
	}
	
	public virtual void  LaunchAttack ()
	{
		animator.SetInteger("attack", 1);
	}
	
	public virtual void  OnApplyAttack ()
	{
		if (!targetFrog)
			return;
		
		targetFrog.ApplyImpact(this);
	}
	
	public virtual void  OnStartAttack ()
	{
		//removes the attack
		animator.SetInteger("attack", 0);
	}
	
	public virtual void  OnThrowRelease ()
	{
	}
	
	public virtual void  OnStartRightLeg ()
	{
	}
	
	public virtual void  OnStartLeftLeg ()
	{
	}
	
    public virtual void Main() { }
}
