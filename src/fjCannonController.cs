using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class fjCannonController : MonoBehaviour
{
	public Transform cannonTurret;

	public Transform cannonBarrel;

	public bool isControlled;

	public int playerNum = 1;

	public float maxElevation = 70;

	public float minElevation = -20;

	public float maxRotation = 40;

	public float minRotation = -40;

	protected float turretLocalY;

	protected float barrelLocalX;

	protected float elevation;

	protected float rotation;

	[Range(0.5f, 4f)]
	public float power = 1f;

	public AudioSource myAudio;

	protected bool isWaiting;

	public virtual void Start()
	{
		if (myAudio == null)
		{
			myAudio = this.gameObject.GetComponent<AudioSource>();
		}
		// Rest angles captured once; aim offsets are added to these, so the cannon must start in
		// its neutral pose.
		turretLocalY = cannonTurret.localEulerAngles.y;
		barrelLocalX = cannonBarrel.localEulerAngles.x;
	}

	public virtual void Update()
	{
		if (isControlled)
		{
			ControlCannon();
		}
	}

	/// <summary>
	/// Holds the seated character until Action1 is pressed, then launches its ragdoll along the
	/// barrel direction.
	/// </summary>
	public virtual IEnumerator ActivatePlayerControl(Hashtable _data)
	{
		Debug.Log((object)"Activate cannon controls");
		fjFrogData hostFrog = _data["frog"] as fjFrogData;
		fjFrogPlacement hostPlacement = _data["placement"] as fjFrogPlacement;
		isControlled = true;
		playerNum = hostFrog.playerNum;
		isWaiting = false;
		yield return StartCoroutine(WaitForPress());
		this.StartCoroutine(hostPlacement.ReleaseHold());
		// Direction is captured before the wait for physics, so the launch follows the aim at the
		// moment of firing.
		Vector3 throwDirection = cannonBarrel.forward;
		((fjFrogControllerBase)hostFrog.GetCharacter()).HitExplosion();
		PlaySound();
		// Waits one physics step after HitExplosion before pushing the ragdoll bodies.
		yield return new WaitForFixedUpdate();
		List<Rigidbody> bodies = hostFrog.GetRagdoll().GetRigidbodysForThrow();
		hostFrog.GetRagdoll().DelayCollision();
		foreach (Rigidbody item in bodies)
		{
			// Each body gets a decaying push of 150 times power, so power 4 gives 600.
			fjPhysicsToolBox.GetInstance().StartAddingForceDecreasing(item, 150f * power, 0.4f, throwDirection);
		}
		DeactivateControls();
	}

	public virtual void DeactivateControls()
	{
		isControlled = false;
	}

	public virtual void PlaySound()
	{
		if (myAudio != null)
		{
			myAudio.Play();
		}
	}

	public virtual IEnumerator WaitForPress()
	{
		// A second caller returns immediately instead of also waiting, which lets the outer
		// coroutine fire at once.
		if (isWaiting)
		{
			yield break;
		}
		isWaiting = true;
		while (isWaiting)
		{
			bool jump = fjButtonControls.GetInstance().GetAction1Down(playerNum);
			if (jump)
			{
				isWaiting = false;
			}
			// Yields every frame so input is polled once per frame without blocking.
			yield return null;
		}
	}

	public virtual void ControlCannon()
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
		bool action = fjButtonControls.GetInstance().GetAction1Down(playerNum);
		if (!action)
		{
			action = Input.GetButtonDown("Jump");
		}
		bool flag = action;
		// Stick values are added each frame without deltaTime, so aim speed depends on frame rate;
		// full stick moves one degree per frame until the limits.
		rotation = Mathf.Clamp(rotation + num, minRotation, maxRotation);
		elevation = Mathf.Clamp(elevation + num2, minElevation, maxElevation);
		float num7 = turretLocalY + rotation;
		cannonTurret.localEulerAngles = new Vector3(cannonTurret.localEulerAngles.x, num7, cannonTurret.localEulerAngles.z);
		float num8 = barrelLocalX + elevation;
		cannonBarrel.localEulerAngles = new Vector3(num8, cannonBarrel.localEulerAngles.y, cannonBarrel.localEulerAngles.z);
	}
}
