/*
 * Pauses and resumes the scene. A lazily created singleton stops the Animators, Animations,
 * Rigidbodies, particle emitters, particle systems and iTween tweens found when FreezeObjects
 * runs, saving their speeds and velocities, and UnFreezeObjects puts them back. physicsFrozen
 * guards both calls, so a repeated freeze, or an unfreeze without a freeze, does nothing.
 * AnimationSaveState and PhysicsSaveState each hold one object's saved state, filled by freeze()
 * and applied back by reset().
 */
using System;
using UnityEngine;

[System.Serializable]
public class BodyMovementManager : MonoBehaviour {
	
	
	public UnityScript.Lang.Array saveStates;
	public UnityScript.Lang.Array saveAnimationStates;
	public bool physicsFrozen;
	

	[NonSerialized]
	static private BodyMovementManager instance; //Static instance. = 1 instance of the object when the game starts
	public BodyMovementManager () {
	}
	/// <summary>
	/// Creates a host GameObject carrying this component on the first call, and again if the
	/// previous instance was destroyed, since a destroyed Unity object tests false.
	/// </summary>
	static public BodyMovementManager GetInstance () {
		if (!instance) {
			GameObject host=new GameObject("BodyMovementManager");
			instance=(BodyMovementManager)host.AddComponent(typeof(BodyMovementManager));
		}
		return instance;
	}
	public bool gameStarted;

	public UnityScript.Lang.Array animSpeeds;
	protected Animator[] frozenAnimators=new Animator[0];
	/// <summary>
	/// Stores each Animator's speed before zeroing it; unfreezing gives each Animator its own
	/// stored speed.
	/// </summary>
	public void FreezeAnimators () {
		if(animSpeeds!=null)animSpeeds.Clear();
		animSpeeds=new UnityScript.Lang.Array();
		Animator[] animators=(Animator[])FindObjectsOfType(typeof(Animator));
		// Kept so UnFreezeAnimators can look up each Animator's position here; animSpeeds[i] holds
		// the speed of frozenAnimators[i].
		frozenAnimators=animators;
		foreach (Animator animator in animators) {
			animSpeeds.Add(animator.speed);
			animator.speed=0;
		}
	}

	public void UnFreezeAnimators () {
		Animator[] animators=(Animator[])FindObjectsOfType(typeof(Animator));
		foreach (Animator animator in animators) {
			// Animators created after the freeze are absent from frozenAnimators, so IndexOf
			// returns -1 and they run at speed 1 instead.
			int i=System.Array.IndexOf(frozenAnimators, animator);
			if(i<0){//damit auch updates enabled werden können
			animator.speed=1;	
			}
			else animator.speed=System.Convert.ToSingle(animSpeeds[i]);
		}
	}
	
	public bool IsFrozen () {
		return physicsFrozen;
	}

	public void FreezeObjects () {
		UnityEngine.Debug.Log("FREEZE OBJECTS CALLED");
		
		// Returning early stops a second freeze from overwriting the saved states with the already
		// zeroed speeds and kinematic flags.
		if (physicsFrozen){
			return;
		}
		
		physicsFrozen=true;
		iTween.Pause();
		if(saveStates!=null)saveStates.Clear();
		saveStates=new UnityScript.Lang.Array();
		if(saveAnimationStates!=null)saveAnimationStates.Clear();
		saveAnimationStates=new UnityScript.Lang.Array();
		FreezeAnimators();
		Animation[] animations=(Animation[])FindObjectsOfType(typeof(Animation));
		foreach (Animation animation in animations) {
			AnimationSaveState saver=new AnimationSaveState();
			saver.animation=animation;
			saver.freeze();
			saveAnimationStates.Add(saver);
		}
		Rigidbody[] bodies=(Rigidbody[])FindObjectsOfType(typeof(Rigidbody));
		foreach (Rigidbody body in bodies) {
			PhysicsSaveState saver=new PhysicsSaveState();
			saver.body=body;
			saver.freeze();
			saveStates.Add(saver);
		}
		ParticleEmitter[] emitters=(ParticleEmitter[])FindObjectsOfType(typeof(ParticleEmitter));
		foreach (ParticleEmitter em in emitters) em.enabled=false;
		ParticleSystem[] psys=(ParticleSystem[])FindObjectsOfType(typeof(ParticleSystem));
		foreach (ParticleSystem ps in psys) ps.Pause();
	}

	public void UnFreezeObjects () {
		if (physicsFrozen) {
			
			UnFreezeAnimators();
			int i;
			
			for (i=0;i<saveStates.length;i++){
				PhysicsSaveState saver=(saveStates[i] as PhysicsSaveState);
				saver.reset();
			}
			for (i=0;i<saveAnimationStates.length;i++){
				AnimationSaveState saver=(saveAnimationStates[i] as AnimationSaveState);
				saver.reset();
			}
			
			ParticleEmitter[] emitters=(ParticleEmitter[])FindObjectsOfType(typeof(ParticleEmitter));
			foreach (ParticleEmitter em in emitters) em.enabled=true;
			ParticleSystem[] psys=(ParticleSystem[])FindObjectsOfType(typeof(ParticleSystem));
			foreach (ParticleSystem ps in psys) ps.Play();
			iTween.Resume();
			physicsFrozen=false;
		}
			
	}
	
	
}
//---------------------
[System.Serializable]
public class AnimatorSaveState {
	
	public AnimatorSaveState () {
    }

}
//-------------------
[System.Serializable]
public class AnimationSaveState {
	public Animation animation;
	
	public float lastspeed;
	public bool wasPlaying=true;
	public UnityScript.Lang.Array states;

    public AnimationSaveState () {
		states=new UnityScript.Lang.Array();
    }
	

	/// <summary>
	/// Records speeds in enumeration order; reset() reads them back by the same position, so the
	/// Animation's state list must not change while frozen.
	/// </summary>
	public  virtual void freeze () {
		foreach (AnimationState s in animation) {
			states.Add(s.speed);
			s.speed=0;
		}
    }

    public  virtual void reset () {
		// A destroyed Animation tests false, so its saved speeds are skipped.
		if (animation!=null) {
			int i=0;
			foreach (AnimationState s in animation) {
				s.speed=System.Convert.ToSingle(states[i]);
				i++;
			}
		}
    }
}

//-----------
[System.Serializable]
public class PhysicsSaveState {
	
	public Rigidbody body;
	public Vector3 velocity;
	public Vector3 angularVelocity;
	public bool wasKinematic;

	public PhysicsSaveState () {
    }

	public  virtual void freeze () {
		// Bodies that are already kinematic are left as they are and flagged, so reset() does not
		// turn them dynamic.
		if (body.isKinematic){
			wasKinematic=true;
		}else{
			// Velocities are read before the body is put to sleep and made kinematic.
			velocity=body.velocity;
			angularVelocity=body.angularVelocity;
			body.Sleep();
			body.isKinematic=true;
		}
    }

    public  virtual void reset () {
		// Skips destroyed bodies; isKinematic is cleared and the body woken before the saved
		// velocities are applied.
		if (body && !wasKinematic) {
			body.isKinematic=false;
			body.WakeUp();
			body.velocity=velocity;
			body.angularVelocity=angularVelocity;
		}
    }
}
