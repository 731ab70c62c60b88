/*
 * Connects a frog player to a spaceship and handles its destruction. ActivatePlayerControl starts
 * the flight, and from then on Update feeds gamepad or keyboard input into the ship's ShipInput
 * every frame. Once the ship stops flying after a collision, Update waits two seconds and then
 * runs the explosion. HitExplosion runs only once because isExploded guards it; it releases every
 * seated frog, replaces the ship with a debris prefab that inherits the ship's velocity, and sets
 * off a physics explosion.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fjSpaceShipController : MonoBehaviour {
	
	public fjSpaceShipControl ship;
	public bool isControlled;
	
	protected fjFrogPlacement hostPlacement;
	public int playerNum = 1;
	protected bool exploded = false;
	
	public GameObject ExplodedShip;
	public Transform ExplosionPos;
	
	protected bool isExploded = false;
	
	
	protected bool isWaiting = false;

	// Update is called once per frame
	public virtual void Update () {	
		if(isExploded)
			return;
		
		if(isControlled) {
			if(!ship.inFlight) {
				// Halving the seconds since the crash means the ship explodes once more than 2
				// seconds have passed since deathTime.
				float time = (Time.time - ship.deathTime)/2f;
				if(time > 1) {
					CrashShip();
				}
			}
			else 
				SendInput();
		}
		
		if(!isExploded) {
			float dist = ship.transform.position.magnitude;
			if(dist > 70f * 360) {
			}
		}
	}
	
	public virtual void CrashShip () {
		StartCoroutine(HitExplosion());
	}
	
	public virtual void ActivatePlayerControl (Hashtable _data) {
		Debug.Log("Activate car controls");
		
		fjFrogData hostFrog = (fjFrogData) _data["frog"];
		
		hostPlacement = (fjFrogPlacement) _data["placement"];
		isControlled = true;
		playerNum = hostFrog.playerNum;
		
		// Flight is enabled and the rigidbody made non-kinematic before the frog's own camera is
		// turned off.
		ship.inFlight = true;
		ship.StartControlled();
		
		hostFrog.DeactivateCamera();
	}
	
	public virtual void DeactivatePlayerControl (Hashtable _data) {
		fjFrogData hostFrog = (fjFrogData) _data["frog"];
		hostPlacement = (fjFrogPlacement) _data["placement"];
		
		StartCoroutine(hostPlacement.ReleaseHold());
		DeactivateControls();
	}
	
	public virtual void DeactivateControls () {
		isControlled = false;
	}
	
	public virtual void HitByBullet () {
		Debug.Log("hitbybullet fjShip");
		CrashShip();
	}
	
	public virtual IEnumerator HitExplosion () {
		if(isExploded)
			yield break;
		
		// Set before the first yield, so a bullet hit or the crash timer arriving during the wait
		// cannot start a second explosion.
		isExploded = true;
		Vector3 expPos = ExplosionPos.position;
		
		fjFrogPlacement[] placements = gameObject.GetComponentsInChildren<fjFrogPlacement>();
		foreach(fjFrogPlacement f in placements) {
			StartCoroutine(f.ReleaseHold());
		}
		
		DeactivateControls();
		
		// Velocity is read now, before the ship is deactivated, so the debris can carry on at the
		// same speed.
		Vector3 vel = ship.gameObject.rigidbody.velocity;
		
		// Let the rest of the damages take effect.
		yield return new WaitForEndOfFrame();
		
		GameObject expCar = null;
		if(ExplodedShip != null) {
			Debug.Log("add exploded ship");
			expCar = (GameObject)Instantiate(ExplodedShip, ship.transform.position, ship.transform.rotation);
		}
		ship.gameObject.SetActive(false);
		
		if(expCar != null) {
			Rigidbody[] rbs = expCar.GetComponentsInChildren<Rigidbody>();
			foreach(Rigidbody rb in rbs) {
				rb.velocity = vel;
			}
		}
		
		fjPhysicsToolBox.GetInstance().PointExplosion(expPos, 0, 10, 150, 0.4f, 0.1f);
	}
	
	public virtual void SendInput () {
		float x = 0;
		float y = 0;
		float rotZ = 0;
		float rotY = 0;
		float thumbX = 0;
		float thumbY = 0;
		
		x = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.Horizontal);
		y = -fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.Vertical);
		
		rotZ = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.RSHorizontal);
		rotY = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.RSVertical);
		thumbY = -fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.LTrigger);
		thumbX = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.RTrigger);
		
		bool in_a = fjButtonControls.GetInstance().GetAction1(playerNum);
		
		float xT = Mathf.Clamp(x,-1,1);
		
		float throttleT = Mathf.Clamp(thumbX,0,1);
		// With the left trigger fully pressed thumbY is -1, so invertThrottleT is 1 and
		// acceleration becomes -0.1; the right trigger alone at 1 gives 0.9.
		float invertThrottleT = -1 * Mathf.Clamp(thumbY,-1,0);
		
		// On the main keyboard the vertical axis drives both values: y = 1 gives 0.9 and y = -1
		// gives -0.1.
		if(fjButtonControls.GetInstance().IsMainKeyboard(playerNum)) {
			throttleT = Mathf.Clamp(y,0,1);
			invertThrottleT = -1 * Mathf.Clamp(y,-1,0);
		}
		
		ship.input.leftBumper = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.LTrigger)>0.1f?true:false;
		ship.input.rightBumper = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.RTrigger)>0.1f?true:false;
		
		ship.input.roll = -rotZ;
		// Roll is zeroed while LeftBumper reports true.
		if(fjButtonControls.GetInstance().LeftBumper(playerNum))
			ship.input.roll = 0;
		
		// y was negated on read, so pitch follows the raw vertical axis.
		ship.input.pitch = -y;
		
		float forceY = 0;
		
		ship.input.yaw = x;
		
		// Throttle weights the reverse (left trigger) at 10% and the throttle (right trigger, or the
		// keyboard's vertical axis) at 90%.
		ship.input.acceleration = -invertThrottleT * 0.1f + throttleT * 0.9f;
	}

	public virtual void Main () {
	}
}
