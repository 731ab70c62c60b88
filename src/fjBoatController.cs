using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Boat controller; every instance registers itself in a static table keyed by vehicle type so a
/// whole type can be enabled or disabled at once.
/// </summary>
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
	/// Sets vEnabled on every registered boat of type tp; does nothing when the table or the type
	/// entry is missing, and skips null slots.
	/// </summary>
	public static void SetActivated(string tp, bool b)
	{
		if (RuntimeServices.EqualityOperator(boats, null))
		{
			return;
		}
		if (RuntimeServices.EqualityOperator(boats[tp], null))
		{
			return;
		}
		ArrayList arrayList = boats[tp] as ArrayList;
		if (!RuntimeServices.EqualityOperator(arrayList, null))
		{
			Debug.Log((object)RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition((object)arrayList, " ar thing "), (object)arrayList.Count), " "), tp), string.Empty), (object)b));
			for (int i = 0; i < arrayList.Count; i++)
			{
				if (!RuntimeServices.EqualityOperator(arrayList[i], null))
				{
					((fjBoatController)arrayList[i]).SetActive(b);
				}
			}
		}
		else
		{
			Debug.Log((object)"no array");
		}
	}

	/// <summary>
	/// Creates the table and the per-type list on first use; adding the same boat twice lists it
	/// twice.
	/// </summary>
	public static void AddVehicle(fjBoatController v, string tp)
	{
		if (RuntimeServices.EqualityOperator(boats, null))
		{
			boats = new Hashtable();
		}
		if (RuntimeServices.EqualityOperator(boats[tp], null))
		{
			boats[tp] = (object)new ArrayList();
		}
		(boats[tp] as ArrayList).Add((object)v);
	}

	/// <summary>
	/// Replaces the table rather than clearing it, so boats registered before this call stop
	/// receiving SetActivated.
	/// </summary>
	public static void WipeData()
	{
		Debug.Log((object)"wipe data boats");
		boats = new Hashtable();
	}

	public virtual void Start()
	{
		GameObject gameObject = GameObject.FindWithTag("WaterSurface");
		if (gameObject != null)
		{
			// Propeller counts as submerged below this height: 0.3 under the water surface, raised
			// by enginePenetration. With the surface at 2 and penetration 0.1 the threshold is
			// 1.8. Without a WaterSurface tag it stays at its serialized value.
			baseWaterLevel = gameObject.transform.position.y - 0.3f + enginePenetration;
		}
		Debug.Log((object)vehicleType);
		AddVehicle(this.gameObject.GetComponent<fjBoatController>(), vehicleType);
	}

	public virtual void Update()
	{
		bool flag = true;
		if ((bool)boatBody)
		{
			// Only acts when the body's active state disagrees with vEnabled, so the toggle runs
			// once per change, not every frame.
			if (this.boatBody.gameObject.activeInHierarchy != vEnabled)
			{
				bool flag2 = false;
				if (!vEnabled)
				{
					// A disable request is refused while any seat is occupied; vEnabled is forced
					// back to true so riders are never hidden with the hull.
					if (this.boatBody.gameObject.activeInHierarchy == flag)
					{
						fjFrogPlacement[] componentsInChildren = this.gameObject.GetComponentsInChildren<fjFrogPlacement>();
						int num = 0;
						fjFrogPlacement[] array = componentsInChildren;
						for (int length = array.Length; num < length; num++)
						{
							if (array[num].occupied)
							{
								flag2 = true;
							}
						}
					}
					if (flag2)
					{
						vEnabled = true;
					}
				}
				if (!flag2)
				{
					// Kinematic is set before activation changes so a re-enabled body starts
					// simulated and a disabled one stops.
					boatBody.isKinematic = !vEnabled;
					this.boatBody.gameObject.SetActive(vEnabled);
					if (vEnabled)
					{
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

	public virtual void SetActive(bool b)
	{
		vEnabled = b;
	}

	public virtual void ActivatePlayerControl(Hashtable _data)
	{
		fjFrogData fjFrogData = _data["frog"] as fjFrogData;
		hostPlacement = (_data["placement"] as fjFrogPlacement);
		isControlled = true;
		playerNum = fjFrogData.playerNum;
		boatMotorSound.volume = 0f;
		boatMotorSound.pitch = enginePitchMin;
		boatMotorSound.Play();
	}

	public virtual void DeactivatePlayerControl(Hashtable _data)
	{
		fjFrogData fjFrogData = _data["frog"] as fjFrogData;
		hostPlacement = (_data["placement"] as fjFrogPlacement);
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
		Debug.Log((object)"hitbybullet fjCarController");
	}

	/// <summary>
	/// Releases every seat, occupied or not, and returns whether anyone was seated.
	/// </summary>
	public virtual bool ReleasePeople()
	{
		bool flag = false;
		fjFrogPlacement[] componentsInChildren = this.gameObject.GetComponentsInChildren<fjFrogPlacement>();
		fjFrogPlacement result;
		int num = 0;
		fjFrogPlacement[] array = componentsInChildren;
		for (int length = array.Length; num < length; num++)
		{
			if (array[num].occupied)
			{
				flag = true;
			}
			result = array[num];
			this.StartCoroutine(result.ReleaseHold());
		}
		DeactivateControls();
		return flag;
	}

	public virtual void SendInput()
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 0f;
		num = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.MoveX);
		num2 = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.MoveY);
		num3 = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.AimX);
		num4 = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.AimY);
		num6 = -fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.JumpAction);
		num5 = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.Action);
		num = (((!flipSteering)) ? num : (-num));
		bool action = fjButtonControls.GetInstance().GetAction1(playerNum);
		float num7 = Mathf.Clamp(num, -1f, 1f);
		float num8 = Mathf.Clamp(num5, 0f, 1f);
		// Reverse comes from the negated jump axis, so num9 ends up in 0..1.
		float num9 = -1f * Mathf.Clamp(num6, -1f, 0f);
		// On the main keyboard both throttle and reverse come from the vertical move axis instead:
		// up gives throttle, down gives reverse.
		if (fjButtonControls.GetInstance().IsMainKeyboard(playerNum))
		{
			num8 = Mathf.Clamp(num2, 0f, 1f);
			num9 = -1f * Mathf.Clamp(num2, -1f, 0f);
		}
		if ((double)num7 == 0.0)
		{
			// With no steering input the angle decays by 10% per frame toward centre; the decay is
			// per frame, not per second.
			steerDirection *= 0.9f;
		}
		// Steering turns at up to 90 degrees per second, then is clamped to plus or minus
		// maxSteer.
		steerDirection += num7 * Time.deltaTime * 90f;
		float num10 = ((!(steerDirection > maxSteer)) ? ((steerDirection < -maxSteer) ? (-maxSteer) : steerDirection) : maxSteer);
		steerDirection = num10;
		if ((bool)steeringWheel)
		{
			// The wheel shows the current stick position, not the accumulated steer angle; full
			// left gives 90 degrees.
			float num11 = (0f - num7) * 90f;
			steeringWheel.localEulerAngles = new Vector3(steeringWheel.localEulerAngles.x, steeringWheel.localEulerAngles.y, num11);
		}
		float num12 = steerDirection / maxSteer;
		if (!((double)num12 >= 0.0))
		{
			num12 = 0f - num12;
		}
		// Overrides the computed steering factor, so thrust is never reduced while turning.
		num12 = 1f;
		bool flag = true;
		// Throttle above 0.05 wins over reverse; reverse only counts on boats with hasReverse.
		// flag stays true when idle.
		if (!((double)num8 > 0.05))
		{
			if (hasReverse && !((double)num9 <= 0.05))
			{
				flag = false;
				boatMotorSound.volume = Mathf.Lerp(boatMotorSound.volume, num9 * 0.3f, Time.deltaTime * 1f);
				boatMotorSound.pitch = Mathf.Lerp(boatMotorSound.pitch, enginePitchMin, Time.deltaTime * 5f);
			}
		}
		else
		{
			boatMotorSound.volume = Mathf.Lerp(boatMotorSound.volume, num8 * 0.4f, Time.deltaTime * 1f);
			flag = false;
			boatMotorSound.pitch = Mathf.Lerp(boatMotorSound.pitch, enginePitchMin, Time.deltaTime * 5f);
		}
		if (flag)
		{
			// Idle fades to a low volume faster (rate 3) than throttle changes (rate 1), with
			// pitch falling to enginePitchMin.
			boatMotorSound.volume = Mathf.Lerp(boatMotorSound.volume, 0.05f, Time.deltaTime * 3f);
			boatMotorSound.pitch = Mathf.Lerp(boatMotorSound.pitch, enginePitchMin, Time.deltaTime * 5f);
		}
		else
		{
			// Any throttle or reverse pushes pitch toward enginePitchMax, overriding the lower
			// pitch target set above in the same frame.
			boatMotorSound.pitch = Mathf.Lerp(boatMotorSound.pitch, enginePitchMax, Time.deltaTime * 5f);
		}
		float num13 = 0f - steerDirection;
		Vector3 vector4 = engineBody.transform.localEulerAngles;
		vector4.y = num13;
		engineBody.transform.localEulerAngles = vector4;
		// Propeller spin: full throttle adds 5 * 450 = 2250 degrees per second; reverse adds 900
		// and spins the same way.
		float num14 = propelTransform.localEulerAngles.z + (num8 * 5f + ((!hasReverse) ? 0 : (num9 * 2))) * Time.deltaTime * 450f;
		Vector3 vector6 = propelTransform.localEulerAngles;
		vector6.z = num14;
		propelTransform.localEulerAngles = vector6;
		// Thrust only applies while the propeller is below the water threshold, so a boat lifted
		// out of water cannot drive.
		if (!((double)propelTransform.position.y >= (double)baseWaterLevel))
		{
			// Force scales with mass so engineSpeed acts as an acceleration regardless of hull
			// weight.
			boatBody.AddForceAtPosition(forceLocation.forward * num8 * boatBody.mass * engineSpeed * num12, forceLocation.position);
			if (hasReverse)
			{
				// Reverse pushes along revForceLocation.forward at 80% of forward strength.
				boatBody.AddForceAtPosition(revForceLocation.forward * num9 * boatBody.mass * 0.8f * engineSpeed * num12, revForceLocation.position);
			}
		}
	}
}
