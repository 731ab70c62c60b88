// Replacement for the CharacterMotor script of the standard first-person controller: only the members the game calls. Not the original code.
using UnityEngine;

/// <summary>Walks its object each frame along inputMoveDirection (on the ground plane) and jumps on inputJump
/// when grounded, falling under Physics.gravity back to the height the jump started from.</summary>
public class CharacterMotor : MonoBehaviour
{
	/// <summary>Wanted move, world space, length 0..1 (the controller sets it every frame).</summary>
	public Vector3 inputMoveDirection = Vector3.zero;
	/// <summary>Whether jump is held (the controller sets it every frame).</summary>
	public bool inputJump;
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public CharacterMotorJumping jumping = new CharacterMotorJumping();

	float m_GroundY, m_VerticalSpeed;
	/// <summary>Whether the object stands on the ground (not in a jump).</summary>
	bool m_Grounded = true;

	void Update()
	{
		float dt = Time.deltaTime;
		Vector3 move = inputMoveDirection;
		move.y = 0f;
		if (move.sqrMagnitude > 1f) move = move.normalized;
		Vector3 pos = transform.position + move * (movement.maxForwardSpeed * dt);

		float g = Physics.gravity.magnitude;
		if (m_Grounded && inputJump && g > 0f)
		{
			m_Grounded = false;
			m_GroundY = pos.y;
			m_VerticalSpeed = Mathf.Sqrt(2f * g * jumping.baseHeight);
		}
		if (!m_Grounded)
		{
			pos.y += (m_VerticalSpeed - 0.5f * g * dt) * dt;
			m_VerticalSpeed -= g * dt;
			if (pos.y <= m_GroundY && m_VerticalSpeed <= 0f) { pos.y = m_GroundY; m_VerticalSpeed = 0f; m_Grounded = true; }
		}
		transform.position = pos;
	}
}

[System.Serializable]
public class CharacterMotorMovement
{
	/// <summary>Walking speed at full input, units per second.</summary>
	public float maxForwardSpeed = 6f;
}

[System.Serializable]
public class CharacterMotorJumping
{
	/// <summary>Height of a jump, units.</summary>
	public float baseHeight = 1f;
}
