/*
 * Gathers a frog's subsystems, starts them and keeps their scale in sync. StartFrog first resolves
 * frogData by scanning upward. It fills any unassigned component from the children and parents a
 * 3D (NPC) or 2D sound prefab under the controls. It then starts each subsystem and sets started.
 * Update does nothing until started is set, and after that it pushes scale changes through
 * CheckScale.
 */
using UnityEngine;
using System.Collections;



[System.Serializable]
public class fjFrogSystem : MonoBehaviour {

	public fjFrogData frogData;
	public fjCharacterControls fControls;
	public fjFrogControllerBase fCharacter;
	public fjRagdollController fRagdoll;
	public fjCharacterAnimationFrog fAnimation;
	public fjFollowCamera followCamera;
	public fjCameraFocusTarget cameraFocus;
	public fjAvatarFocusTarget avatarFocus;
	public fjExoSkeleton exoSkeleton;
	protected float frogScale = 1f;
	protected bool started;
	public virtual void AwakeFrog () { }

	/// <summary>
	/// fControls is resolved before the sound prefab is created, because the prefab takes its
	/// position, rotation and parent from it.
	/// </summary>
	public virtual IEnumerator StartFrog () {

		if (!frogData) frogData = fjFrogData.ScanUpwardForFrogData(transform);

		if (!fControls)
			fControls = gameObject.GetComponentInChildren<fjCharacterControls>();

		GameObject sounds = null;

		if (frogData.isNPC){
			sounds = (GameObject)Instantiate(frogData.threeDSounds, fControls.transform.position, fControls.transform.rotation);
			sounds.transform.parent = fControls.transform;
		}else{
			sounds = (GameObject)Instantiate(frogData.twoDSounds, fControls.transform.position, fControls.transform.rotation);
			sounds.transform.parent = fControls.transform;
		}

		if (!fCharacter)
			fCharacter = gameObject.GetComponentInChildren<fjFrogControllerBase>();
		
		if (!fRagdoll)
			fRagdoll = gameObject.GetComponentInChildren<fjRagdollController>();
		
		if (!fAnimation)
			fAnimation = gameObject.GetComponentInChildren<fjCharacterAnimationFrog>();
		
		if (!followCamera)
			followCamera = gameObject.GetComponentInChildren<fjFollowCamera>();
		
		if (!cameraFocus)
			cameraFocus = gameObject.GetComponentInChildren<fjCameraFocusTarget>();
		
		if (!avatarFocus)
			avatarFocus = gameObject.GetComponentInChildren<fjAvatarFocusTarget>();

		// Animation, camera, focus targets, controls and ragdoll are started in this order, and
		// only then is started set, so Update cannot scale parts that have not started.
		fAnimation.StartFrog ();
		followCamera.StartFrog ();
		cameraFocus.StartFrog();
		avatarFocus.StartFrog();

		fControls.StartFrog();
		fRagdoll.StartFrog();
		started = true;

		// On NPCs, any fjFrogHeadSpeach in the children is destroyed one frame after startup.
		yield return new WaitForEndOfFrame();

		if (frogData.isNPC){
			fjFrogHeadSpeach headSpeach = gameObject.GetComponentInChildren<fjFrogHeadSpeach>();
			if (headSpeach != null)
				Destroy (headSpeach);
		}


		
	}
	
	/// <summary>
	/// Example: frogData.frogScale set to 2 against a cached 1 updates the cache to 2 and calls
	/// ScaleFrog once; later frames see equal values and do nothing.
	/// </summary>
	public virtual void CheckScale(){
		
			if (frogData.frogScale != frogScale){
				frogScale = frogData.frogScale;
				ScaleFrog();
			}

	}



	public virtual void Update(){

		if (!started)
			return;

		CheckScale();
	}


	/// <summary>
	/// Only writes frogData; the parts change size on the next Update through CheckScale.
	/// </summary>
	public virtual void ScaleFrog(float _frogScale){
		frogData.frogScale = _frogScale;
	}

	/// <summary>
	/// Only followCamera is null-checked here.
	/// </summary>
	public virtual void ScaleFrog(){

		fAnimation.SetScale(frogScale);
		fCharacter.SetScale(frogScale);
		fRagdoll.SetScale(frogScale);

		if (followCamera)
			followCamera.SetScale(frogScale);
	}



}
