/// <summary>
/// The pad controls that fjButtonControls.GetAxis reads. The scripts name the same stick, trigger or
/// wheel in several ways; every name of one control has that control's value.
/// </summary>
public enum fjPlayAxis
{
	// left stick, x
	Horizontal = 0, horizontal = 0, LEFT_X_AXIS = 0, LeftX = 0, LX = 0, MoveX = 0, strafeHorizontal = 0, LR = 0,
	// left stick, y
	Vertical = 1, vertical = 1, LEFT_Y_AXIS = 1, LeftY = 1, LY = 1, MoveY = 1, strafeVertical = 1, UD = 1,
	// right stick, x
	RightHorizontal = 2, RSHorizontal = 2, RIGHT_X_AXIS = 2, RX = 2, AimX = 2, camHorizontal = 2,
	// right stick, y
	RightVertical = 3, RSVertical = 3, RIGHT_Y_AXIS = 3, RY = 3, AimY = 3, camVertical = 3,
	// left trigger (the boat's reverse)
	LTrigger = 4, LEFT_TRIGGER = 4, JumpAction = 4,
	// right trigger (the boat's throttle, the throw)
	RTrigger = 5, RIGHT_TRIGGER = 5, Action = 5, pickupThrow = 5,
	// scroll wheel
	Scroll = 6
}
