/*
 * Locks a frog character onto this spot and later releases it. EnterHold and StartHold both run
 * the StartHold coroutine, with immediate set to true and false respectively. The coroutine claims
 * the spot through occupied, waits out any ragdoll and locks the frog to this placement. It then
 * does one of three things: forwards the frog to nextPlacement, releases it at once as a teleport
 * target, or notifies linked objects and waits for exit conditions before calling Release. The
 * ragdoll wait and all three wait coroutines share the isWaiting flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class fjFrogPlacement : MonoBehaviour {

	public bool deactivateControls;
	public bool disableAvatarCollision;
	public bool occupied;
	/// <summary>
	/// Filled from every fjFrogLimbPlacer under this object, either in Start or lazily in GetLimbs.
	/// </summary>
	protected fjFrogLimbPlacer[] limbs;
	public GameObject[] objectsToActivate;

	public Renderer editorVisual;

	/// <summary>
	/// The frog most recently accepted by StartHold; ReleaseHold reads it but never clears it.
	/// </summary>
	protected fjFrogData frogData;

	public ExitStyle exitStyle;
	public bool useExitKey = true;
	public bool jumpToExit;
	public bool autoExitIfActive;

	public bool isTeleportTarget;

	public bool isTeleporter;
	public float teleporterDelay;
	public fjFrogPlacement nextPlacement;//for now this is for immediate teleport, put in a teleport trigger to do a transition to another level

	public bool delayRelease;
	public float delayTilNextHold;
	public bool smoothCamera;
	public bool detectUpsidedown;//becomes activated when they are upsidedown


	/// <summary>
	/// Shared by the ragdoll wait and the Wait coroutines; each Wait coroutine exits at once if it
	/// is already true.
	/// </summary>
	protected bool isWaiting;
	public virtual void Start () 
	{
		if (editorVisual)
			editorVisual.enabled = false;

		limbs = gameObject.GetComponentsInChildren<fjFrogLimbPlacer>();
	}
	
	/// <summary>
	/// Covers calls made before Start has run by filling limbs on first use.
	/// </summary>
	public virtual fjFrogLimbPlacer[] GetLimbs()
	{
		if (limbs == null)
			limbs = gameObject.GetComponentsInChildren<fjFrogLimbPlacer>();
		
		return limbs;
	}
	

	public virtual void EnterHold(fjFrogData _frogData){

		StartCoroutine(StartHold(_frogData, true));



	}



	public virtual void StartHold(fjFrogData _frogData){

		StartCoroutine(StartHold(_frogData, false));
		
	}

	/// <summary>
	/// Returns without effect if the spot is occupied or the frog is locked; immediate is passed
	/// through to LockFrogToTarget.
	/// </summary>
	public virtual IEnumerator StartHold(fjFrogData _frogData, bool immediate){

		
		if (occupied)
			yield break;
		if (_frogData.IsLocked())
			yield break;

		AudioSource myAudio = gameObject.GetComponent<AudioSource>();
		if (myAudio != null)
			myAudio.Play ();
		

		frogData = _frogData;
		occupied = true;

		if (deactivateControls)
			frogData.DeactivateControls();



		//check if in ragdoll and must wait for active
		if (frogData.GetRagdoll().IsRagdoll()){
			// The frog is pinned to this transform, then checked at the end of each frame until
			// the ragdoll flag clears, which leaves isWaiting false again.
			frogData.GetRagdoll().ForceExitRagdoll();
			((fjFrogControllerBase)frogData.GetCharacter()).ForceLocation(transform);
			isWaiting = true;
			while (isWaiting){
				yield return new WaitForEndOfFrame();
				if (!frogData.GetRagdoll().IsRagdoll())
					isWaiting = false;
				Debug.Log("awaiting ragdoll");
			}

		}
		// Looks up an fjFrogPlacement on this GameObject to hand to LockFrogToTarget and to the
		// linked objects.
		fjFrogPlacement placement =  gameObject.GetComponent<fjFrogPlacement>();

		if (smoothCamera)
			frogData.useCameraBlend = true;
		else
			frogData.useCameraBlend = false;

		frogData.LockFrogToTarget(placement, immediate);

	

		//auto teleport to next - wait for the delay first
		if (isTeleporter){
			// Before handing over, occupied and IKOverride are cleared so this spot is free again;
			// nextPlacement gets the frog through EnterHold, so the move is immediate. The yield
			// break skips every exit wait below.
			yield return new WaitForSeconds(teleporterDelay);
			if (nextPlacement != null){
				occupied = false;
				frogData.GetCharacter().IKOverride = false;
				nextPlacement.EnterHold(frogData);
			}else{
				Release ();
			}
			yield break;
		}


		//exit if just a teleport target
		if (isTeleportTarget){
			Release ();
			yield break;
		}


		// Each non-null linked object gets a Hashtable with the keys "frog" and "placement".
		foreach (GameObject linkedObject in objectsToActivate){
			if (linkedObject){
				linkedObject.SendMessage("ActivatePlayerControl", new Hashtable(){{"frog", frogData}, {"placement", gameObject.GetComponent<fjFrogPlacement>() }});
			}
		}



		// useExitKey takes precedence over autoExitIfActive, but jumpToExit and delayRelease are
		// checked afterwards on their own, so several waits can run one after another and each one
		// calls Release.
		if (useExitKey){

			yield return StartCoroutine(WaitForPressY(frogData));
			Release();

		}else if (autoExitIfActive){

			yield return StartCoroutine(WaitForActive(frogData));
			Release();
		}

		if (jumpToExit){
			yield return StartCoroutine(WaitForPressJump(frogData));
			Release ();
		}

		if (delayRelease){

			yield return new WaitForSeconds(1f);
			Release ();
			
			// One second after release, collision is delayed and each throw rigidbody is passed to
			// StartAddingForceDecreasing with 50, .3 and direction (1,-.5,0).
			List<Rigidbody> bodies = frogData.GetRagdoll().GetRigidbodysForThrow();
			frogData.GetRagdoll().DelayCollision();//delay collision so there isnt a hit
			foreach (Rigidbody rb in bodies){
				fjPhysicsToolBox.GetInstance().StartAddingForceDecreasing(rb, 50f, .3f, new Vector3(1,-.5f,0));
			}



		}



	}

	/// <summary>
	/// Sends DeactivatePlayerControl to the linked objects; occupied is cleared later, by
	/// ReleaseHold.
	/// </summary>
	public virtual void Release(){


		foreach (GameObject linkedObject in objectsToActivate){
			if (linkedObject){
				linkedObject.SendMessage("DeactivatePlayerControl", new Hashtable(){{"frog", frogData}, {"placement",gameObject.GetComponent<fjFrogPlacement>()}});
			}
		}

		StartCoroutine(ReleaseHold());


	}

	public virtual void SetController(){

	}


	/// <summary>
	/// occupied stays true until delayTilNextHold seconds have passed, so StartHold turns away any
	/// frog during that window; with a value of 0 or less it clears right away.
	/// </summary>
	public virtual IEnumerator ReleaseHold(){
		


		if (frogData != null){
			Debug.Log ("drop me");
			frogData.ReleaseHold(exitStyle);

			AudioSource myAudio = gameObject.GetComponent<AudioSource>();
			if (myAudio != null)
				myAudio.Play ();
		}

		if (delayTilNextHold > 0)
			yield return new WaitForSeconds(delayTilNextHold);

		occupied = false;
	}


	/// <summary>
	/// Skips two end-of-frame points, then polls once per frame until frogData.interactionEnabled
	/// becomes true.
	/// </summary>
	public virtual IEnumerator WaitForActive(fjFrogData frogData){

		if (isWaiting)
			yield break;


		isWaiting = true;
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		while (isWaiting){
			int playerNum = frogData.playerNum;
			if (frogData.interactionEnabled)
				isWaiting = false;
			yield return null;
		}
		
	}

	/// <summary>
	/// Skips four end-of-frame points, then ends on the player's Action1 press. With
	/// detectUpsidedown set, it also ends when this transform's up axis is more than 95 degrees
	/// from world up; a fully flipped object measures 180.
	/// </summary>
	public virtual IEnumerator WaitForPressJump(fjFrogData frogData){


		if (isWaiting)
			yield break;
		
		
		isWaiting = true;
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		while (isWaiting){
			int playerNum = frogData.playerNum;

			if (detectUpsidedown && Vector3.Angle(new Vector3(0,1,0), transform.up) > 95){
				isWaiting = false;
				
			}


			if (fjButtonControls.GetInstance().GetAction1Down(playerNum))
				isWaiting = false;
			yield return null;
		}



		
	}



	/// <summary>
	/// Works like WaitForPressJump, except that the button checked is Action4.
	/// </summary>
	public virtual IEnumerator WaitForPressY(fjFrogData frogData){
		
		if (isWaiting)
			yield break;
		
		
		isWaiting = true;

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		while (isWaiting){
			int playerNum = frogData.playerNum;


				if (detectUpsidedown && Vector3.Angle(new Vector3(0,1,0), transform.up) > 95){
					isWaiting = false;
					
				}


			if (fjButtonControls.GetInstance().GetAction4Down(playerNum))
				isWaiting = false;
			yield return null;
		}
		
	}
}
