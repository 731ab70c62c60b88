/*
 * A multi-barrel turret that fires in rotation from every child fjSeekAimLocation. Start collects
 * the seeks and keeps their transforms in launchPositions at matching indices.
 * ActivatePlayerControl, given a Hashtable holding frog and placement, sets both isControlled and
 * isShooting; isShooting drives aiming and reticules in LateUpdate, while only isControlled gates
 * firing in Update. ActivateWeapon sets just isShooting, so it aims without firing, and
 * DeactivatePlayerControl clears only isControlled, so aiming continues after control ends.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class fjTurretProjectileLauncher : MonoBehaviour
{
	protected fjSeekAimLocation[] seeks;
	protected Transform[] launchPositions;
	public GameObject projectile;
	public GameObject mussleFlash;
	public GameObject shell;
	public Transform shellHole;
	public Transform[] reticules;
	public float minimumShotInterval = 1;
	protected fjFrogData frogData;
	protected bool isShooting;
	protected bool isControlled;
	protected float lastShotTime;
	public AudioSource shootSound;
	public AudioSource pickUpSound;
	/// <summary>
	/// Index into launchPositions of the barrel that fires next.
	/// </summary>
	public int currentShotLocation;
	
	protected fjWeaponController weaponController;
	
	protected fjFrogPlacement hostPlacement;
	
	public virtual void Start()
	{
		weaponController = gameObject.GetComponent<fjWeaponController>();
		foreach(var r in reticules)
			r.gameObject.SetActive(false);
		seeks = gameObject.GetComponentsInChildren<fjSeekAimLocation>();
		var count = 0;
		var slength = seeks.Length;
		// Same length and order as seeks, so barrel i fires from seek i.
		launchPositions = new Transform[slength];
		foreach(var s in seeks)
		{
			launchPositions[count] = s.transform;
			count++;
		}
	}
	
	public virtual void ActivateWeapon(fjFrogData fd)
	{
		isShooting = true;
		frogData = fd;
		foreach(var r in reticules)
			r.gameObject.SetActive(true);
		
		if (pickUpSound)
			pickUpSound.Play();
	}
	
	public virtual void LateUpdate()
	{
		if(!isShooting)
			return;
		var count = 0;
		foreach(var s in seeks)
		{
			s.SetTargetLocation(0.05f);
			if(reticules!=null)
			{	
				// Reticules pair with seeks by index; seeks beyond the reticule count aim with no
				// reticule.
				if(reticules.Length>count)
				{
					reticules[count].position = s.GetTargetPosition();
					reticules[count].LookAt(reticules[count].position + s.GetTargetNormal() * 3f ,
						s.GetPerpendicular());
				}
				count++;
			} 		
		}
	}
	
	public virtual void ActivatePlayerControl(Hashtable _data)
	{
		Debug.Log("Activate turret controls");
		// Expects the keys frog and placement; the values are cast directly to their types.
		var frog = (fjFrogData)_data["frog"];
		frogData = frog;
		hostPlacement = (fjFrogPlacement)_data["placement"];
		isControlled = true;
		isShooting = true;
		foreach(var r in reticules)
			r.gameObject.SetActive(true);
	}
	
	public virtual void DeactivatePlayerControl(Hashtable _data)
	{
		var frog = (fjFrogData)_data["frog"];
		hostPlacement = (fjFrogPlacement)_data["placement"];
		foreach(var r in reticules)
			r.gameObject.SetActive(false);
		isControlled = false;
	}
	
	public virtual bool CanShootWeapon()
	{
		return true;
	}
	
	public virtual void Update()
	{
		if(!isControlled)
			return;
		int frogNumber = frogData.playerNum;
		if ( !fjButtonControls.GetInstance().RightBumper(frogNumber) )
			return;
		
		float shotInterval = Time.time - lastShotTime;	
		// Same rule as the single launcher: more than minimumShotInterval seconds must have passed
		// since the last shot.
		if( shotInterval <= minimumShotInterval )
			return;
			
		if( ! CanShootWeapon() )
			return;
			
		ShootProjectile();
		MussleFlash();
		DropShell();
		// Advances to the next barrel and wraps, e.g. with three barrels shots go 0, 1, 2, 0.
		currentShotLocation++;
		if(currentShotLocation >= launchPositions.Length)
			currentShotLocation = 0;
		lastShotTime = Time.time;
	}
		

	public virtual void MussleFlash ()
	{
		if( mussleFlash != null )
		{
			// Uses the current index, which Update advances only after all three firing steps.
			GameObject flash = (GameObject)Instantiate( mussleFlash, launchPositions[currentShotLocation].position, launchPositions[currentShotLocation].rotation);
			flash.transform.parent = transform;
		}
	} 
		
	public virtual void ShootProjectile()
	{
		if( projectile != null )
		{
			GameObject shot = (GameObject)Instantiate( projectile, launchPositions[currentShotLocation].position, launchPositions[currentShotLocation].rotation);
		}
		
		if( shootSound )
			shootSound.Play();
	}
	
	public virtual void DropShell()
	{
		if( shell != null && shellHole != null)
		{
			// Shells always come from the single shellHole whichever barrel fired.
			GameObject droppedShell = (GameObject)Instantiate( shell, shellHole.position, shellHole.rotation);
			Vector3 forceSide = transform.right * 0.6f + transform.up * 0.9f;
			StartCoroutine(
				fjPhysicsToolBox.GetInstance().StartAddingForce(
					droppedShell.rigidbody,5,0.1f,forceSide.normalized));

		}
	}

}
