using UnityEngine;
[System.Serializable]
public class fjCameraMaker : MonoBehaviour
{
	protected fjSeekAimLocation seek;
	protected Transform launchPosition;
	public Camera cam ;
	public GameObject shell;
	public Transform shellHole;
	public Transform reticule;
	public float minimumShotInterval =1;
	
	protected fjFrogData frogData;
	protected bool isShooting;
	protected float lastShotTime;
	public AudioSource shootSound;
	public AudioSource pickUpSound;

	protected fjCarryItem carryItem;
	
	/// <summary>
	/// Runs as a carry callback once pick-up has settled, and turns the weapon on for that frog.
	/// </summary>
	public virtual void ActivateWeapon(fjFrogData fd)
	{
		frogData = fd;
		isShooting = true;
		reticule.gameObject.SetActive(true);
		//make a pick up sound
		if(pickUpSound)pickUpSound.Play();
		
	}
	
	public virtual void  SetCallBack()
	{
		
		//get the fjpickup compenent attached and add this to the callback list
		carryItem = gameObject.GetComponent<fjCarryItem>();
		if( carryItem != null)carryItem.AddCallback(ActivateWeapon);
		
	}
	
	public virtual void Start ()
	{
		
		//switch the camera off
		cam.enabled = false;
		//set the call back for pick up up weapon
		SetCallBack();
		//hide the reticule
		reticule.gameObject.SetActive(false);
		//find the seek launcher if it exists -look for the aim object
		seek = gameObject.GetComponentInChildren<fjSeekAimLocation>();
		// Start needs an fjSeekAimLocation in the children, and later frames assume seek is set.
		launchPosition = seek.transform;
	}
	
	/// <summary>
	/// The reticule is placed in LateUpdate so it follows the aim target after the frame's
	/// movement.
	/// </summary>
	public virtual void LateUpdate()
	{
		if(!isShooting) return;
				
		seek.SetTargetLocation(0.05f);
		if (reticule !=null)
		{
			reticule.position = seek.GetTargetPosition();
			//also align the sights to the space ship normal
			reticule.LookAt(reticule.position+seek.GetTargetNormal()*3,seek.GetPerpendicular());
			
		}
		
		
	}
	
	public virtual bool CanShootWeapon()
	{
		if (carryItem==null || carryItem.CanShoot())
			return true;
		return false;
	}
	
	public virtual void Update ()
	{
		//check to see if the camera is in use
		if (!isShooting)
		{
			// Only the camera in use gives the shared movie camera up.
			if (cam.enabled) fjCameraManager.GetInstance().SetIsUsingMovieCamera(false);
			cam.enabled = false;
			return;
		}
		
		// frogData is set by ActivateWeapon, which also sets isShooting, so it is set whenever
		// this line runs.
		int playerNum= frogData.playerNum;
		
		//not holding down the right bumper
		if(!fjButtonControls.GetInstance().RightBumper(playerNum))
		   {
			if (cam.enabled) fjCameraManager.GetInstance().SetIsUsingMovieCamera(false);
			cam.enabled =false;
			// Letting go of the bumper releases the forced shoot pose on the carried item.
			carryItem.RequestShootPosition(false);
		  }
	        else if(CanShootWeapon())
		{
			cam.enabled =true;
			//held down trigger
			fjCameraManager.GetInstance().SetMovieCamera(cam);
			fjCameraManager.GetInstance().SetIsUsingMovieCamera(true);
		}
	       
	}
	
	public virtual void Main()
	{
	}
}
