using UnityEngine;

[System.Serializable]
public class AdvancedSettings{
	public float stationaryTurnSpeedMlp = 1f; // a mild speed multiplier for turning while stationary
	public float movingTurnSpeed = 5f; // a turn speed multiplier when the player is moving (躓き抑制) 
	public float headLookResponseSpeed = 2f; // speed multiplier for response of head look behaviour to e.g. analog stick movement
	public float jumpRepeatDelayTime = 0.25f; // amount of time that must elapse between landing and being able to jump again 
	/// <summary>
	/// Higher values hold the character to slopes more strongly.
	/// </summary>
	public float groundStickyEffect = 5f;  // power of 'stick to ground' effect - prevents bumping down slopes due to gravity.


	//Rigidbody
	public float platformFriction=7F; 				// for 3rd person controller
	/// <summary>
	/// Limits vertical speed while grounded, mostly when walking down stairs.
	/// </summary>
	public float maxVerticalVelocityOnGround=3F;	// usually going downstairs

	//Capsule Collider
	public float crouchCapsuleScaleMlp=0.6F;
	public float velocityToGroundTangentWeight=1.0F;
}
