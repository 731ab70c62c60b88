using System.Collections;
using UnityEngine;

[System.Serializable]
public class fjTorqueController : MonoBehaviour
{
	public Rigidbody ball;
	// car control

	public bool isControlled = false;
	protected fjFollowCamera followCamera;
	
	// Player index, that is used for button controls
	public int playerNum = 1;
	
	//torque force
	public float torqueForce = 1.0f;

	//move force
	public float moveForce = 1.0f;

	//include gravity when moving on slanted surface
	public bool restrictY = true;
    
    public bool useJumpForce = false;
    public float jumpForce = 1f;
    
    protected bool isWaiting = false;
    

	// Update is called once per frame
	public virtual void Update ()
	{
		//if character is controlled, send input
		if(isControlled)SendInput();
		
		
	}

	/// <summary>
	/// _data must hold a "frog" entry with an fjFrogData; the "placement" entry is read but unused
	/// here.
	/// </summary>
	public virtual void ActivatePlayerControl(Hashtable _data)
	{
        Debug.Log("Activate car controls");
        
        fjFrogData frog = _data["frog"] as fjFrogData;
        fjFrogPlacement placement = _data["placement"] as fjFrogPlacement;

        //enables input and follows person
		isControlled = true;
		playerNum = frog.playerNum;
		followCamera = frog.GetFollowCamera();
	}
	/// <summary>
	/// Releases the driver's hold before disabling input, so _data must carry a non-null
	/// "placement".
	/// </summary>
	public virtual void DeactivatePlayerControl(Hashtable _data)
	{
        fjFrogData frog = _data["frog"] as fjFrogData;
        fjFrogPlacement placement = _data["placement"] as fjFrogPlacement;

		//driver is exiting
		StartCoroutine(placement.ReleaseHold());

		DeactivateControls();
	}

	public virtual void DeactivateControls()
	{
		//disable so that car cannot be controlled
		isControlled = false;


	}

	//applies directional input as torque and force on the ball
	public virtual void SendInput ()
	{
		float ry = 0;
		float ly = 0;
		float lx = 0;
		float rx = 0;
		
		
		
		float uD = 0;
		float lR = 0;
		
		
		lR = -fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.UD);
		uD = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.LR);
		
		lx = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.LX);
		rx = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.RX);
		ry = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.RY);
		ly = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.LY);
		
		//jump force
		bool trigger = fjButtonControls.GetInstance().GetAction1Down(playerNum);
	
		
		// Movement is relative to the follow camera, so ActivatePlayerControl must have run first
		// or followCamera is still null here.
		Transform dir = followCamera.transform;
		// With restrictY the camera's pitch is dropped and the vector renormalised, so looking
		// down does not push the ball into the ground.
		Vector3 forward = restrictY ? Vector3.Scale(dir.forward, new Vector3(1,0,1)).normalized : dir.forward;

       
		//joystick input
        float ang = lx;
        // Only the left stick drives the ball; the right stick and the UD/LR axes are read but not
        // used below.
        float mag = ly;
		
       
		// calculate direction to move the frog
		
        Vector3 dForward = (mag*forward + ang*dir.right);
        // The stick deflection becomes the force scale: full forward (ly 1, lx 0) gives 1, a
        // diagonal 1,1 gives about 1.41.
        float network_force = dForward.magnitude;
        dForward = dForward.normalized;
		
		// calculate direction facts for the frog (sideways)
		
		Vector3 dSideways = Vector3.Cross(dForward, new Vector3(0,1,0));

		// Torque is scaled by 100 and force by 10, so torqueForce 1 with full stick adds torque
		// 100 and moveForce 1 adds force 10 each frame.
		if(torqueForce > 0)ball.AddTorque(-dSideways * network_force * torqueForce*100);
        
        if(moveForce > 0)ball.AddForce(dForward * network_force * moveForce*10);
        
        
        if(useJumpForce){
            // A new force coroutine starts on every press, so presses within 0.3 seconds stack
            // their upward force.
            if(trigger){
                
                Debug.Log("Start Adding force ");
                // add extra force
                
                
                StartCoroutine(fjPhysicsToolBox.GetInstance().StartAddingForcePosition(ball, jumpForce*1000, 0.3f, new Vector3(0, 1, 0),  ball.transform.position ) );
            
            }
        }
	}

	public virtual void Main(){}
}
