/*
 * Boats register in a shared static table, listed by vehicleType, when they start. SetActivated
 * changes vEnabled for every boat of a type, and each boat's Update makes its physics body match
 * that flag. Update refuses to switch a boat off while any of its seats is occupied.
 * ActivatePlayerControl gives control to a player and starts the motor sound. While that control
 * lasts, Update calls SendInput each frame to steer, set the engine sound, spin the propeller and
 * push the hull.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class fjBoatController : MonoBehaviour
{
	[NonSerialized]
	public static Hashtable boats;

	public Transform steeringWheel;

	public bool hasReverse;

	public string vehicleType = "standard";

	public float engineSpeed = 10f;

	public bool isControlled;

	public Transform forceLocation;

	public Transform revForceLocation;

	public Transform propelTransform;

	public Rigidbody engineBody;

	public float maxSteer = 30;

	public float steerDirection;

	public bool flipSteering;

	protected fjFrogPlacement hostPlacement;

	public int playerNum = 1;

	public Rigidbody boatBody;

	public bool vEnabled = true;

	public float baseWaterLevel;

	public float enginePenetration;

	public AudioSource boatMotorSound;

	public float enginePitchMin = 1f;

	public float enginePitchMax = 1.5f;

	protected bool isExploded;

	protected bool isWaiting;

	/// <summary>
	/// Sets vEnabled on every registered boat of type vehicleType; does nothing when the table or the type
	/// entry is missing, and skips null slots.
	/// </summary>
	public static void SetActivated(string vehicleType, bool activated)
	{
		if (boats == null)
		{
			return;
		}
		if (boats[vehicleType] == null)
		{
			return;
		}
		ArrayList typeBoats = boats[vehicleType] as ArrayList;
		if (typeBoats != null)
		{
			Debug.Log(typeBoats + " ar thing " + typeBoats.Count + " " + vehicleType + activated);
			for (int i = 0; i < typeBoats.Count; i++)
			{
				if ((fjBoatController)typeBoats[i] != null)
				{
					((fjBoatController)typeBoats[i]).SetActive(activated);
				}
			}
		}
		else
		{
			Debug.Log("no array");
		}
	}

	/// <summary>
	/// Creates the table and the per-type list on first use; a boat added twice appears twice, and
	/// nothing here removes entries.
	/// </summary>
	public static void AddVehicle(fjBoatController boat, string vehicleType)
	{
		if (boats == null)
		{
			boats = new Hashtable();
		}
		if (boats[vehicleType] == null)
		{
			boats[vehicleType] = new ArrayList();
		}
		(boats[vehicleType] as ArrayList).Add(boat);
	}

	/// <summary>
	/// Replaces the table rather than clearing it, so boats registered earlier drop out of
	/// SetActivated until they register again.
	/// </summary>
	public static void WipeData()
	{
		Debug.Log("wipe data boats");
		boats = new Hashtable();
	}

	public virtual void Start()
	{
		GameObject waterSurface = GameObject.FindWithTag("WaterSurface");
		if (waterSurface != null)
		{
			// Puts the thrust threshold 0.3 below the tagged water surface, raised by
			// enginePenetration; water at y=2 with penetration 0.1 gives 1.8.
			baseWaterLevel = waterSurface.transform.position.y - 0.3f + enginePenetration;
		}
		Debug.Log(vehicleType);
		AddVehicle(this.gameObject.GetComponent<fjBoatController>(), vehicleType);
	}

	public virtual void Update()
	{
		if ((bool)boatBody)
		{
			// Acts only when the body's active state differs from vEnabled, so the switch runs
			// once per change rather than every frame.
			if (this.boatBody.gameObject.activeInHierarchy != vEnabled)
			{
				bool seatOccupied = false;
				if (!vEnabled)
				{
					if (this.boatBody.gameObject.activeInHierarchy)
					{
						foreach (fjFrogPlacement seat in this.gameObject.GetComponentsInChildren<fjFrogPlacement>())
						{
							if (seat.occupied)
							{
								seatOccupied = true;
							}
						}
					}
					// Disabling a boat with someone aboard is cancelled by forcing vEnabled back
					// to true, so the request is dropped rather than delayed.
					if (seatOccupied)
					{
						vEnabled = true;
					}
				}
				if (!seatOccupied)
				{
					// The body is made kinematic when disabled and non-kinematic when enabled,
					// together with its active state.
					boatBody.isKinematic = !vEnabled;
					this.boatBody.gameObject.SetActive(vEnabled);
					if (vEnabled)
					{
						// Uses Unity's SendMessage, so a Recalculate method on the body's object
						// runs after each re-enable.
						this.boatBody.SendMessage("Recalculate");
					}
				}
			}
			if (isControlled && vEnabled)
			{
				this.SendInput();
			}
		}
	}

	public virtual void SetActive(bool activated)
	{
		vEnabled = activated;
	}

	public virtual void ActivatePlayerControl(Hashtable _data)
	{
		// Expects _data to carry "frog" and "placement" entries; playerNum from the frog selects
		// whose input SendInput reads.
		fjFrogData frog = _data["frog"] as fjFrogData;
		hostPlacement = (_data["placement"] as fjFrogPlacement);
		isControlled = true;
		playerNum = frog.playerNum;
		// The sound starts silent at minimum pitch, and SendInput then fades it toward its target
		// each frame.
		boatMotorSound.volume = 0f;
		boatMotorSound.pitch = enginePitchMin;
		boatMotorSound.Play();
	}

	public virtual void DeactivatePlayerControl(Hashtable _data)
	{
		fjFrogData fjFrogData = _data["frog"] as fjFrogData;
		hostPlacement = (_data["placement"] as fjFrogPlacement);
		// Releases the seat named in _data, not every seat; ReleasePeople does that.
		this.StartCoroutine(hostPlacement.ReleaseHold());
		DeactivateControls();
		boatMotorSound.Stop();
	}

	public virtual void DeactivateControls()
	{
		isControlled = false;
	}

	public virtual void HitByBullet()
	{
		Debug.Log("hitbybullet fjCarController");
	}

	public virtual bool ReleasePeople()
	{
		bool anyoneSeated = false;
		// Every seat gets ReleaseHold whether or not it is occupied; the return value only reports
		// whether any seat was occupied.
		foreach (fjFrogPlacement seat in this.gameObject.GetComponentsInChildren<fjFrogPlacement>())
		{
			if (seat.occupied)
			{
				anyoneSeated = true;
			}
			this.StartCoroutine(seat.ReleaseHold());
		}
		DeactivateControls();
		return anyoneSeated;
	}

	public virtual void SendInput()
	{
		float moveX = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.MoveX);
		float moveY = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.MoveY);
		float aimX = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.AimX);
		float aimY = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.AimY);
		float reverseAxis = -fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.JumpAction);
		float throttleAxis = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.Action);
		moveX = (((!flipSteering)) ? moveX : (-moveX));
		bool action = fjButtonControls.GetInstance().GetAction1(playerNum);
		float steer = Mathf.Clamp(moveX, -1f, 1f);
		float throttle = Mathf.Clamp(throttleAxis, 0f, 1f);
		// Reverse comes from the negated jump axis, so reverse ends up in 0..1.
		float reverse = -1f * Mathf.Clamp(reverseAxis, -1f, 0f);
		// A main-keyboard player drives with MoveY alone: 0.6 gives throttle 0.6 and reverse 0,
		// while -0.6 gives throttle 0 and reverse 0.6.
		if (fjButtonControls.GetInstance().IsMainKeyboard(playerNum))
		{
			throttle = Mathf.Clamp(moveY, 0f, 1f);
			reverse = -1f * Mathf.Clamp(moveY, -1f, 0f);
		}
		// With no steering input the angle decays by 10% per frame, so the rudder drifts back
		// toward straight.
		if (steer == 0f)
		{
			steerDirection *= 0.9f;
		}
		// Full lock at 0.02s frames adds 1.8 degrees per frame, so it reaches the default maxSteer
		// of 30 in about 17 frames.
		steerDirection += steer * Time.deltaTime * 90f;
		steerDirection = ((!(steerDirection > maxSteer)) ? ((steerDirection < -maxSteer) ? (-maxSteer) : steerDirection) : maxSteer);
		if ((bool)steeringWheel)
		{
			// The wheel shows the raw input rather than the accumulated angle: steer 0.5 turns it
			// to -45 degrees.
			float wheelAngle = (0f - steer) * 90f;
			steeringWheel.localEulerAngles = new Vector3(steeringWheel.localEulerAngles.x, steeringWheel.localEulerAngles.y, wheelAngle);
		}
		float steerFactor = steerDirection / maxSteer;
		if (!(steerFactor >= 0.0))
		{
			steerFactor = 0f - steerFactor;
		}
		steerFactor = 1f;
		bool idle = true;
		// Throttle above 0.05 wins over reverse; reverse only counts on boats with hasReverse.
		// idle stays true when neither is given.
		if (!(throttle > 0.05))
		{
			if (hasReverse && !(reverse <= 0.05))
			{
				idle = false;
				boatMotorSound.volume = Mathf.Lerp(boatMotorSound.volume, reverse * 0.3f, Time.deltaTime * 1f);
				boatMotorSound.pitch = Mathf.Lerp(boatMotorSound.pitch, enginePitchMin, Time.deltaTime * 5f);
			}
		}
		else
		{
			boatMotorSound.volume = Mathf.Lerp(boatMotorSound.volume, throttle * 0.4f, Time.deltaTime * 1f);
			idle = false;
			boatMotorSound.pitch = Mathf.Lerp(boatMotorSound.pitch, enginePitchMin, Time.deltaTime * 5f);
		}
		// Idle fades the volume toward 0.05 and the pitch toward enginePitchMin; driving moves the
		// pitch toward enginePitchMax, even after the branch above set a lower target.
		if (idle)
		{
			boatMotorSound.volume = Mathf.Lerp(boatMotorSound.volume, 0.05f, Time.deltaTime * 3f);
			boatMotorSound.pitch = Mathf.Lerp(boatMotorSound.pitch, enginePitchMin, Time.deltaTime * 5f);
		}
		else
		{
			boatMotorSound.pitch = Mathf.Lerp(boatMotorSound.pitch, enginePitchMax, Time.deltaTime * 5f);
		}
		// The engine turns opposite to steerDirection about its local Y axis.
		float engineAngle = 0f - steerDirection;
		Vector3 engineAngles = engineBody.transform.localEulerAngles;
		engineAngles.y = engineAngle;
		engineBody.transform.localEulerAngles = engineAngles;
		// At full throttle and 0.02s frames the propeller turns 5 × 0.02 × 450 = 45 degrees per
		// frame; reverse adds at 2/5 that rate, but only on boats with hasReverse.
		float propelAngle = propelTransform.localEulerAngles.z + (throttle * 5f + ((!hasReverse) ? 0 : (reverse * 2))) * Time.deltaTime * 450f;
		Vector3 propelAngles = propelTransform.localEulerAngles;
		propelAngles.z = propelAngle;
		propelTransform.localEulerAngles = propelAngles;
		// Thrust is applied only while the propeller is below baseWaterLevel, so a propeller
		// lifted out of the water gives no push.
		if (!(propelTransform.position.y >= baseWaterLevel))
		{
			// Force scales with mass, so acceleration does not depend on boat mass: throttle 1
			// with engineSpeed 10 gives 10 × mass along forceLocation's forward.
			boatBody.AddForceAtPosition(forceLocation.forward * throttle * boatBody.mass * engineSpeed * steerFactor, forceLocation.position);
			if (hasReverse)
			{
				// Reverse force is 0.8 of forward thrust at the same input and acts at its own
				// point and direction.
				boatBody.AddForceAtPosition(revForceLocation.forward * reverse * boatBody.mass * 0.8f * engineSpeed * steerFactor, revForceLocation.position);
			}
		}
	}
}
