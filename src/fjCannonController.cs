/*
 * A seated player aims the cannon and fires themselves from it. While controlled, Update calls
 * ControlCannon each frame, which turns the turret and barrel relative to their angles at Start.
 * ActivatePlayerControl is a coroutine that waits for a press, releases the frog, triggers its
 * explosion and sound, and then pushes its ragdoll along the barrel. It ends by giving up control.
 */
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

	/// <summary>
	/// Local angles captured in Start; rotation and elevation are applied as offsets from them.
	/// </summary>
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

	public virtual IEnumerator ActivatePlayerControl(Hashtable _data)
	{
		Debug.Log("Activate cannon controls");
		fjFrogData hostFrog = _data["frog"] as fjFrogData;
		fjFrogPlacement hostPlacement = _data["placement"] as fjFrogPlacement;
		isControlled = true;
		playerNum = hostFrog.playerNum;
		// Clears the guard first so WaitForPress does not return at once because of an earlier
		// wait.
		isWaiting = false;
		yield return StartCoroutine(WaitForPress());
		this.StartCoroutine(hostPlacement.ReleaseHold());
		// The direction is taken when the button is pressed, before the physics step the coroutine
		// waits for.
		Vector3 throwDirection = cannonBarrel.forward;
		((fjFrogControllerBase)hostFrog.GetCharacter()).HitExplosion();
		PlaySound();
		yield return new WaitForFixedUpdate();
		List<Rigidbody> bodies = hostFrog.GetRagdoll().GetRigidbodysForThrow();
		hostFrog.GetRagdoll().DelayCollision();
		foreach (Rigidbody item in bodies)
		{
			// Each ragdoll body gets the same push of 150 × power along the barrel, over 0.4
			// seconds.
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
		// A second concurrent call returns immediately, leaving the first caller as the one that
		// waits for the press.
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
			yield return null;
		}
	}

	public virtual void ControlCannon()
	{
		float moveX = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.MoveX);
		float moveY = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.MoveY);
		float aimX = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.AimX);
		float aimY = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.AimY);
		bool action = fjButtonControls.GetInstance().GetAction1Down(playerNum);
		if (!action)
		{
			action = Input.GetButtonDown("Jump");
		}
		// Stick input is added per frame without deltaTime: holding 1 turns the turret 1 degree
		// per frame, up to maxRotation.
		rotation = Mathf.Clamp(rotation + moveX, minRotation, maxRotation);
		elevation = Mathf.Clamp(elevation + moveY, minElevation, maxElevation);
		float turretY = turretLocalY + rotation;
		cannonTurret.localEulerAngles = new Vector3(cannonTurret.localEulerAngles.x, turretY, cannonTurret.localEulerAngles.z);
		float barrelX = barrelLocalX + elevation;
		cannonBarrel.localEulerAngles = new Vector3(barrelX, cannonBarrel.localEulerAngles.y, cannonBarrel.localEulerAngles.z);
	}
}
