using UnityEngine;

/// <summary>
/// Input axes are turned into a move direction relative to the player's facing and handed to the
/// CharacterMotor every frame.
/// </summary>
[System.Serializable]
[RequireComponent (typeof (CharacterMotor))]
[AddComponentMenu ("Character/FPS Input Controller")]

public class FPSInputController : MonoBehaviour
{
	private CharacterMotor motor;
	
	// Use this for initialization
	public virtual void Awake ()
	{
		motor = (CharacterMotor)GetComponent(typeof(CharacterMotor));
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		Vector3 directionVector = new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical"));
				// A zero vector is skipped because dividing by its zero length would give NaN
				// components.
				if (directionVector != Vector3.zero) {
			// Get the length of the directon vector and then normalize it
			// Dividing by the length is cheaper than normalizing when we already have the length anyway
					float directionLength = directionVector.magnitude;
					// After normalising, the clamped length is squared, so a stick tilted halfway
					// (0.5) moves at 0.25 while full tilt stays 1.
					directionVector = directionVector / directionLength;
			
			// Make sure the length is no bigger than 1
					directionLength = Mathf.Min (1, directionLength);
			
			// Make the input vector more sensitive towards the extremes and less sensitive in the middle
			// This makes it easier to control slow speeds when using analog sticks
					directionLength = directionLength * directionLength;
			
			// Multiply the normalized direction vector by the modified length
					directionVector = directionVector * directionLength;
				}
		
		// Apply the direction to the CharacterMotor
				motor.inputMoveDirection = transform.rotation * directionVector;
				// Jump counts as held on every frame the button is down.
				motor.inputJump = Input.GetButton ("Jump");
	}
	
}
