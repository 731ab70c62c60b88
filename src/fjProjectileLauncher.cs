/*
 * A carried gun that fires while its holder's right bumper is held. Start registers ActivateWeapon
 * with the fjCarryItem on the same object, so picking the item up stores the holder's fjFrogData
 * and sets isShooting; until then Update and LateUpdate return at once. Each frame LateUpdate aims
 * the child fjSeekAimLocation and puts the reticule on its target, while Update rate-limits and
 * fires projectile, flash and shell from the seek's transform.
 */
using UnityEngine;

[System.Serializable]
public class fjProjectileLauncher : fjControlledItem
{
	protected fjSeekAimLocation seek;
	protected Transform launchPosition;
	public GameObject projectile;
	public GameObject mussleFlash;
	public GameObject shell;
	public Transform shellHole;
	public Transform reticule;
	public float minimumShotInterval = 1;
	protected bool isShooting;
	/// <summary>
	/// Time.time of the last shot; zero before any shot, so the first press fires once
	/// minimumShotInterval seconds of game time have passed.
	/// </summary>
	protected float lastShotTime;
	public AudioSource shootSound;
	public AudioSource pickUpSound;

	protected fjCarryItem carryItem;

	protected fjFrogData frogData;
	
	public override void ActivateWeapon(fjFrogData fd)
	{
		frogData = fd;
		isShooting = true;
		reticule.gameObject.SetActive(true);
		if (pickUpSound)
			pickUpSound.Play();
	}
	
	public virtual void SetCallBack()
	{ 
		carryItem = gameObject.GetComponent<fjCarryItem>();
		if (carryItem!=null)
			carryItem.AddCallback(ActivateWeapon);
	}
	
	public virtual void Start()
	{
		SetCallBack();
		reticule.gameObject.SetActive(false);
		seek = gameObject.GetComponentInChildren<fjSeekAimLocation>();
		launchPosition = seek.transform;		
	}
	
	public virtual void LateUpdate()
	{
		if(!isShooting)
			return;
		seek.SetTargetLocation(0.05f);
		if(reticule!=null)
		{	
			reticule.position = seek.GetTargetPosition();
			// Points the reticule along the surface normal at the aim point, using the seek's
			// perpendicular as its up vector.
			reticule.LookAt(reticule.position + seek.GetTargetNormal()*3,seek.GetPerpendicular());
		} 
	}
	
	public virtual bool CanShootWeapon()
	{
		return !carryItem || carryItem.CanShoot();
	}
	
	public virtual void Update()
	{
		if(!isShooting)
			return;
		int frogNumber = frogData.playerNum;
		if ( !fjButtonControls.GetInstance().RightBumper(frogNumber) )
		{	
			// Releasing the bumper tells the carry item the shoot position is no longer wanted.
			carryItem.RequestShootPosition(false);
			return;
		}
		float shotInterval = Time.time - lastShotTime;	
		// Fires only when strictly more than minimumShotInterval has passed, e.g. interval 1 and
		// last shot at 10.0: at 10.5 nothing, at 11.2 it fires.
		if( shotInterval <= minimumShotInterval )
			return;
			
		if( ! CanShootWeapon() )
			return;
			
		ShootProjectile();
		MussleFlash();
		DropShell();
		lastShotTime = Time.time;
	}
		

	public virtual void MussleFlash ()
	{
		if( mussleFlash != null )
		{
			GameObject flash = (GameObject)Instantiate( mussleFlash, launchPosition.position, launchPosition.rotation);
			// Parented so the flash follows the gun; the projectile is left unparented to travel
			// on its own.
			flash.transform.parent = transform;
		}
	} 
		
		public virtual void ShootProjectile()
		{
			if( projectile != null )
			{
				GameObject temp = (GameObject)Instantiate( projectile, launchPosition.position, launchPosition.rotation);
			}
			
			if( shootSound )
				shootSound.Play();
		}
	
	public virtual void DropShell()
	{
		if( shell != null && shellHole != null)
		{
			GameObject droppedShell = (GameObject)Instantiate( shell, shellHole.position, shellHole.rotation);
			// Ejection direction mixes the launcher's right and up axes and is normalized before
			// being handed to the force coroutine.
			Vector3 forceSide = transform.right * 0.6f + transform.up * 0.9f;
			StartCoroutine(
				fjPhysicsToolBox.GetInstance().StartAddingForce(
					droppedShell.rigidbody,5,0.1f,forceSide.normalized));
		}
	}
}
