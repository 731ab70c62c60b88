using System.Collections;
using UnityEngine;

[System.Serializable]
public class fjFrogData : MonoBehaviour {

	// sounds for frog
	public GameObject threeDSounds;
	public GameObject twoDSounds;
	public string loadSystem = "frogs/FrogSystem";
	public Material frogMaterial; // frog skin colors
	public bool useSunshine = true; // flare sunshine setting
	//frog variables
	public fjFrogSystem frog; // frog system
	public fjFrogCustomizer frogCustomizer; // frog skin textures
	public float frogScale = 1.0f; // use to scale the frog
	public bool isNPC; // is NPC frog
	public bool usePathFinding; // use path finding for NPC frog
	public bool objectInteractionEnabled = true; // enable object interactions

	// pig variable
	public bool pixelFrog; // flag if is a pig
	public Transform pixelCam; // the pig camera

	//control variables
	public bool use2DControls; // flag for the 2d controls
	public bool cameraEnabled = true; // toggle camera active
	public FrogScales scales; // scaling sizes
	public int cameraReference = 1; // camera X position
	public int playerNum = 1; // control reference
	public bool interactionEnabled = true; // enable player input

	public bool suspended;

	protected fjSplitScreenCamera splitScreenCamera; // refrance to camera
	protected fjSplitScreenCamera tempCamera; // temp refrance to camera
	protected bool hasTempCamera; // flag set when tempCamera set
	protected int activeCameras; // the number of active cameras we have in the game
	public float nullInteractionTime = 0.0f; // time camera enabled

	public fjFrogPlacement startPlacement; // sets a start position for the frog

	public float lowestY = -500; // the lowest y position we can go before the frog is auto reset
	public bool waitForActivation; // wait for player to activate frog

	public float scaleJumpForce = 1.0f; // scaled adjustment for the energy button

	public bool zombieEnabled; // allow the zombie controls
	public float scanDistance = 10; // check the distance of the player for zombie attack
	public float chaseSpeed = 1; // the attack speed of a zombie

	protected bool frogActivated;

	public bool useCameraBlend; // blend from active to none with fadees
	public bool canBeKilled; // enable killing of the frog
	protected int killShots; // set kill shot for lethal option
	/// <summary>
	/// Starts at the parent, so a fjFrogData on t itself is never returned; yields null once the
	/// root is passed.
	/// </summary>
	public static fjFrogData ScanUpwardForFrogData(Transform t) {
		bool isMore = true; // flag for end of stack

		while (isMore) { // loop
			if (t.parent) { // if not last parent
				t = t.parent; // get parent
				fjFrogData foundData = t.gameObject.GetComponent<fjFrogData>();// check for component
				if (foundData != null) { // if found
					return foundData;// return the frog data
				}
			} else {
				isMore = false; // last parent
			}
		}
		return null; // not found

	}

	public virtual void Main() {

	}


	public virtual void Awake() {

		if (usePathFinding) { // if we are using 
			GameObject pathfinder = GameObject.Find("WaypointPathfinder");
			if (pathfinder == null) {
				usePathFinding = false;
			}
		}


		// Only the two exact resource paths below get default sounds; any other loadSystem value
		// leaves unassigned sound prefabs null.
		if (loadSystem == "frogs/FrogSystem") {
			if (!threeDSounds) threeDSounds = Resources.Load("frogs/sounds/_FrogSounds_3D") as GameObject;
			if (!twoDSounds) twoDSounds = Resources.Load("frogs/sounds/_FrogSounds_2D") as GameObject;
		}
		if (loadSystem == "pigs/PigSystem") {
			if (!threeDSounds) threeDSounds = Resources.Load("pigs/sounds/_PigSounds_3D") as GameObject;
			if (!twoDSounds) twoDSounds = Resources.Load("pigs/sounds/_PigSounds_2D") as GameObject;
		}

		// With waitForActivation set, Update starts ActivateFrog when player playerNum presses
		// action 1.
		if (waitForActivation == true) { // if we are waiting for activation
			return;
		}

		StartCoroutine(ActivateFrog()); // start the frog
	}


	//get if the frog is holding the cookie
	public virtual bool IsHoldingCookie() { // check if player has cookie held
		return (GetCharacter().GetCharacterInteraction().IsHolding() && GetCharacter().GetCharacterInteraction().GetCarriedName() == "cookie_PRE");
	}

	//get if the frog is holding the tv remote
	public virtual bool IsHoldingTV() {
		return (GetCharacter().GetCharacterInteraction().IsHolding() && GetCharacter().GetCharacterInteraction().GetCarriedName() == "tv_PRE");
	}




	public virtual bool isFrog() {
		return (loadSystem == "frogs/FrogSystem");
	}



	/// <summary>
	/// Clears the killed and done-for flags and the kill shots before building, so a respawn through
	/// WaitForResetFrog starts alive.
	/// </summary>
	public virtual IEnumerator ActivateFrog() { // start up the frog

		isKilled = false; // mark as alive
		isDoneFor = false; // mark as not done for
		killShots = 0; // no shots taken yet
		waitForActivation = false; // flag for activation

		// start up the frog
		if (!frog) frog = gameObject.GetComponentInChildren<fjFrogSystem>(); // get reference already set
		if (!frog) {// if we didn't find the frog
			GameObject frogGo = (GameObject)Instantiate(Resources.Load(loadSystem), transform.position, transform.rotation);
			// Parenting must happen before the second GetComponentInChildren search, or the new
			// system would not be found.
			frogGo.transform.parent = transform;
			frog = gameObject.GetComponentInChildren<fjFrogSystem>(); // get reference
		}

		// get the material scripts if we have one
		if (!frogCustomizer) frogCustomizer = gameObject.GetComponentInChildren<fjFrogCustomizer>();

		// update tags for npc or player
		if (isNPC == false) gameObject.tag = "Player"; // set tags for player
		else gameObject.tag = "NPC"; // set tags for NPC

		// start up the frog
		StartFrog();

		// fix in start position
		FixToStartPosition();

		// wait for frog to fall into start position
		yield return new WaitForEndOfFrame();

	}

	public virtual void StartFrog() {
		// setup the split screen systems
		StartSplitScreenCapability();

		// check for the audio listener needed
		CheckForAudioListener();

		// start the frog sub system
		StartCoroutine(frog.StartFrog());

	}


	// shark action calls
	public virtual void EnterShark(fjSharkController _shark) {
		shark = _shark;
		SetIsDoneFor(true);

	}


	// shark action calls
	public virtual void EscapeShark() {

		// Escape only applies while held: the frog must be done for, have a shark, and not have
		// been killed.
		if (!GetIsDoneFor()) return;
		if (!shark) return;
		if (isKilled == true) return; // frog has been killed no escaping shark

		SetIsDoneFor(false);
		shark.ReleaseFrog();

	}

	// for done
	public virtual bool GetIsDoneFor() {
		return isDoneFor;

	}
	public virtual void SetIsDoneFor(bool doneFor) {
		isDoneFor = doneFor;

	}
	public fjSharkController shark; // shark refrance to this
	protected bool isKilled; // flag for killed
	// is frog done
	protected bool isDoneFor;


	// get the position of the frog
	public virtual Vector3 GetLocation() {

		return GetRagdoll().GetTargetTransform().position;
	}

	// get if frog is submerged in water is true
	public virtual bool IsSubmerged() {
		return GetRagdoll().IsSubmerged();
	}

	// check if frog is dead
	public virtual bool HasBeenKilled() {
		return isKilled;
	}

	// go limp
	public virtual void GoLimp() {

		// check for ragdoll
		if (!GetRagdoll().IsRagdoll()) {
			GetCharacter().ConvertEnergyToRagdoll(false);
		}
	}
	// camera shooting effect to the frog
	public virtual IEnumerator Vaperize() {

		// check for dead already
		if (isKilled) yield break; // frog already dead
		// Set before the ragdoll step so a second call during the fixed-update wait exits early.
		isKilled = true; // mark frog dead

		// check for ragdoll
		if (!GetRagdoll().IsRagdoll()) {
			GetCharacter().ConvertEnergyToRagdoll(false);


		}

		// ensure disable energy
		yield return new WaitForFixedUpdate();
		ForceKill();
	}


	// wait for reset frog
	public virtual IEnumerator WaitForResetFrog() {
		// wait for things to settle down a little
		yield return new WaitForSeconds(0.75f);
		yield return StartCoroutine(WaitForPressJump());
		DeleteFrogData();
		yield return new WaitForEndOfFrame();
		StartCoroutine(ActivateFrog());
	}

	public virtual void DeleteFrogData() {
		if (frog) Destroy(frog.gameObject);

	}
	// force kill frog
	public virtual void ForceKill() {
		if (isFrog() && killShots <= 3) { // a killed frog is not killed again
			// Set to 3 so the increment in KillFrog gives 4, past the limit of 3, and the kill
			// happens at once.
			killShots = 3; // goto 3 shots
			canBeKilled = true; // enable killing so it can work
			KillFrog();
		}
	}
	// check for too much killed enough killed!!! -- dead frogs go away
	public virtual void KillFrog() {
		// Only frog systems can die; pigs, frogs with canBeKilled off and frogs already killed
		// (killShots past 3) ignore hits.
		if (isFrog() == true && canBeKilled == true && killShots <= 3) { // check if frog and allowed to be killed
			killShots += 1;
			// Each hit adds one from zero, so the fourth hit is the kill; killShots is reset only
			// when ActivateFrog builds the frog again.
			if (killShots > 3) {
				// remove from fame
				fjNPCManager.GetInstance().RemoveNPC(gameObject.GetComponent<fjFrogData>());
				frog.fControls.KillFrog();
				GetCharacter().KillFrog();
				GetRagdoll().KillFrog();
				GetFollowCamera().gameObject.SendMessage("KillFrog", SendMessageOptions.DontRequireReceiver);

				// wait for things to settle down a little and then create a new jerk frog
				if (isNPC == false) { // don't need to auto create NPC
					StartCoroutine(WaitForResetFrog());
				}


			}
		}
	}




	// subsystem gets
	public virtual fjRagdollController GetRagdoll() {
		return frog.fRagdoll;
	}


	// easy access
	public virtual fjCharacterRagdollFrog GetCharacter() {
		// Hard cast: fCharacter must be a fjCharacterRagdollFrog or this throws.
		return (fjCharacterRagdollFrog)frog.fCharacter;
	}
	public virtual fjFollowCamera GetFollowCamera() {
		return frog.followCamera;
	}

	public virtual fjExoSkeleton GetExoSkeleton() {
		return frog.exoSkeleton;
	}

	// control toggles
	public virtual void DeactivateCamera() {
		cameraEnabled = false; // disable all the cameras

	}
	public virtual void DeactivateControls() {
		interactionEnabled = false; // block interactions
	}
	public virtual void ActivateControls() {
		interactionEnabled = true; // enable interactions
	}

	public virtual void DeactivatePlayer() {
		DeactivateControls(); // block interactions
		DeactivateCamera(); // disable all the cameras
	}


	public virtual void ActivateCamera() {
		if (isNPC || pixelFrog) return; // npc and pixel characters never use the cameras
		cameraEnabled = true; // enable the cameras to find this frog
	}
	// used to check if the character was using the camera channel
	// waiting characters are false this function was primarily designed for scene activation
	public virtual bool IsUsingCameraChannel() {
		// check if waiting first
		if (waitForActivation) return false;
		// A temp camera counts as using the channel even when cameraEnabled is false.
		return cameraEnabled || hasTempCamera; // flag set true if camera is enable or has temp camera in use
	}



	// function control
	public virtual void SuspendCharacter() {
		cameraEnabled = false; // disable all the cameras
		suspended = true; // set flag for suspended
	}

	// function control
	public virtual void ActivateCharacter() {
		ActivateCamera(); // enable the cameras to find this frog
		suspended = false; // turn off suspended flag
	}



	/// <summary>
	/// _data must hold "frog" (the fjFrogData handing over control) and "placement"; the casts
	/// throw on other types.
	/// </summary>
	public virtual void ActivatePlayerControl(Hashtable _data) {

		Debug.Log("Activate controls fjFrogData");
		fjFrogData otherFrog = (fjFrogData)_data["frog"]; // get the other frog data
		fjFrogPlacement placement = (fjFrogPlacement)_data["placement"]; // get the other actions data


		// Only a player frog stores its own number, so DeactivatePlayerControl can restore it
		// later.
		if (isNPC != true) wasPlayerNum = playerNum; // store the active this player real controller

		// check of system is a pig if so we skip this step
		if (pixelFrog != true) {
			// flag values
			wasNPC = isNPC; // save the state
			wasPathFinding = usePathFinding; // save the state

			if (wasNPC) { // cahnge values so we get control
				isNPC = false;
				usePathFinding = false;
				frog.fControls.SetAsPlayer(); // set as control player
				gameObject.tag = "Player"; // set tags for player
			}
		}

		ActivateControls(); // unblock controls and interactions
		// This character takes the other frog's controller number, and below its camera slot too.
		playerNum = otherFrog.playerNum; // set the target players control reference

		if (pixelFrog != true) {
			// ensure the frog is using the pixel cams
			otherFrog.DeactivateCamera();
			ActivateCamera();

			cameraReference = otherFrog.cameraReference; // set the cameras reference position
			GetRagdoll().AddChildRagdoll(otherFrog.GetRagdoll()); // add ragdoll for connection
		}
		// release hold from system
		if (IsLocked() == true) StartCoroutine(startPlacement.ReleaseHold());
	}


	/// <summary>
	/// Undoes ActivatePlayerControl from the stored was* values, so that call must come first.
	/// </summary>
	public virtual void DeactivatePlayerControl(Hashtable _data) {

		fjFrogData otherFrog = (fjFrogData)_data["frog"]; // get the other frog data
		fjFrogPlacement placement = (fjFrogPlacement)_data["placement"]; // get the other actions data

		// deactive controls an set old npc state
		if (wasNPC == true) {
			isNPC = true;
			usePathFinding = wasPathFinding;
			frog.fControls.SetAsNPC();
			gameObject.tag = "NPC"; // set tags for NPC

			// deactivate all controls
			interactionEnabled = false; // disable interaction
			DeactivateControls(); // block interactions
			DeactivateCamera(); // disable the camera
		} else {
			ActivateControls();
			if (pixelFrog != true) ActivateCamera();
			playerNum = wasPlayerNum; // reset player original control wasPlayer value
		}

		// placement from _data is used without a null check.
		StartCoroutine(placement.ReleaseHold());

		// check of system is a pig if so we skip this step
		if (pixelFrog != true) {
			Debug.Log("DeactivatePlayerControl");
			GetRagdoll().RemoveChildRagdoll(otherFrog.GetRagdoll()); // remove ragdoll connection

			// restore start ragdoll
			otherFrog.ActivateCamera();
		}

	}

	public virtual IEnumerator WaitForPressY() {

		// isWaiting is shared by WaitForPressY and WaitForPressJump, so only one of them waits at
		// a time.
		if (isWaiting) yield break; // don't want multiple calls

		// Four frames pass before polling so the press that started the wait is not read again.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		isWaiting = true; // lock
		while (isWaiting) { // wait till we get a signal
			if (fjButtonControls.GetInstance().GetAction4Down(playerNum)) isWaiting = false; // check for button
			yield return null; // bust out of loop
		}
	}
	public virtual IEnumerator WaitForPressJump() {

		if (isWaiting) yield break; // don't want multiple calls

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();



		isWaiting = true; // lock
		while (isWaiting) { // wait till we get a signal
			if (fjButtonControls.GetInstance().GetAction1Down(playerNum)) isWaiting = false; // check for button
			yield return null; // bust out of loop
		}
	}

	protected bool isWaiting; // waiting cross thread flag
	protected bool wasNPC; // tempstorage for npc state
	protected bool wasPathFinding; // templ for path finding
	protected int wasPlayerNum = 1; // storage for player controls

	// splitscreen camera options

	public virtual void StartSplitScreenCapability() {

		splitScreenCamera = gameObject.GetComponentInChildren(typeof(fjSplitScreenCamera)) as fjSplitScreenCamera; // get the split screen components

	}

	// ensure only one character at a time is using listener
	public virtual void CheckForAudioListener() {
		if (pixelFrog == true) return;
	}

	// camera rect calculator
	public virtual void SetCameraRect(int cams) {

		// Does nothing before StartSplitScreenCapability finds a split screen camera.
		if (splitScreenCamera != null) { // check for null reference

			activeCameras = cams;
			// check for temp camera first
			if (hasTempCamera == true) {
				tempCamera.calculateCameraFrame(cameraReference, cams); // resize camera rect
			} else {
				splitScreenCamera.calculateCameraFrame(cameraReference, cams); // resize camera rect
			}
		}

	}
	// camera settings
	public virtual void SetTempCamera(fjSplitScreenCamera tCam) {
		// Only one temp camera at a time; a second call only logs and leaves the first in place.
		if (hasTempCamera == true) {
			Debug.Log("Warning temp camera already asssigned");
		} else {
			hasTempCamera = true; // set camera
			tempCamera = tCam; // set temp camera

			// toggle camera
			splitScreenCamera.Deactivate();
			tempCamera.Activate();
		}
	}
	public virtual void RemoveTempCamera() { // remove temp camera now
		// Switches back from the temp camera to the main camera, undoing SetTempCamera.
		if (hasTempCamera == true) {
			tempCamera.Deactivate();
			splitScreenCamera.Activate();
		}
		hasTempCamera = false; // no more camera temp
	}
	// other helpers
	public virtual fjSplitScreenCamera GetFrogCamera() {
		return splitScreenCamera;
	}
	public virtual Transform GetCameraLookAtTransform() {
		if (!GetRagdoll().IsRagdoll()) return GetRagdoll().headLimb.transform;
		return GetRagdoll().headLimb.transform;
	}

	// lock controls of frog
	public virtual void LockFrogToTarget(fjFrogPlacement placement) {
		LockFrogToTarget(placement, false);
	}

	// control options
	public virtual void LockFrogToTarget(fjFrogPlacement placement, bool immediate) {

		// lock the active frog and its ragdoll
		GetCharacter().LockFrogToTarget(placement);
		GetRagdoll().LockFrogToTarget(placement, immediate);
	}

	//  called from outside so abstract these inner scripts
	public virtual void ReleaseHold(ExitStyle exitStyle) { // release frog
		ActivateCamera();
		ActivateControls();

		GetCharacter().ReleaseHold(exitStyle);
		GetRagdoll().ReleaseHold(exitStyle);

	}

	// check if we are locking controls from target
	public virtual bool IsLocked() {
		return GetCharacter().IKOverride;
	}

	// if you reset the frog into the start
	public virtual void FixToStartPosition() { // if we can, lock the frog to the start position

		// Passes this frog with immediate true, so the start position is snapped rather than
		// blended.
		if (startPlacement != null) StartCoroutine(startPlacement.StartHold(gameObject.GetComponent<fjFrogData>(), true));
	}

	// the last lowest side teleport in case the frog falls
	public virtual void ResetFrog() {
		FixToStartPosition();
	}


	// check if the frog falls below the exit
	public virtual void CheckFallToLow(Rigidbody rb) {

		// CheckFallToLow must be called by others with the frog's rigidbody; with lowestY -500 a
		// body at y -501 is put back.
		if (rb.position.y < lowestY) {
			ResetFrog();
		}

	}
	//  general update function
	public virtual void Update() {

		if (waitForActivation == true) {
			if (fjButtonControls.GetInstance().GetAction1Down(playerNum)) // check for player start
				StartCoroutine(ActivateFrog());
			return;
		}

		if (pixelFrog != true && isNPC != true) {
			fjCameraManager.GetInstance().init();

			// check time on null interaction
			if (interactionEnabled == true && cameraEnabled == true) {

				// cameraEnabled turns off only when nullInteractionTime is above 300 and more than
				// one camera is active.
				if (!(nullInteractionTime <= 300) && activeCameras > 1) {
					cameraEnabled = false;
				}

			}

		}

		// When playerNum is 1 or interaction is enabled, escape loads the navigation scene.
		if (playerNum == 1 || interactionEnabled) if (Input.GetKey("escape")) {
			Application.LoadLevel("navigation");
		}

	}
}
