using UnityEngine;

/// <summary>
/// Reads the pad of each player from the project's input names, "Joy&lt;player&gt; &lt;control&gt;" (as StartScene
/// reads "Joy1 Fire1"); player 1 is also the main keyboard and mouse.
/// </summary>
public class fjButtonControls
{
	static private fjButtonControls instance;

	// the Input names of the fjPlayAxis controls, by their number
	static private string[] axisNames = new string[] { "LeftX", "LeftY", "RightX", "RightY", "LeftTrigger", "RightTrigger", "Scroll" };
	// the main keyboard's axes for the same controls (it has no triggers)
	static private string[] keyboardAxes = new string[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y", null, null, "Mouse ScrollWheel" };
	// the main keyboard's keys for actions 1 to 4
	static private string[] keyboardActions = new string[] { "space", "q", "f", "e" };

	static public fjButtonControls GetInstance () {
		if (instance == null) instance = new fjButtonControls();
		return instance;
	}

	public virtual bool IsMainKeyboard (int player) {
		return player == 1;
	}

	public virtual float GetAxis (fjPlayAxis axis) {
		return GetAxis(1, axis);
	}

	/// <summary>
	/// The pad's value; when the pad is at rest the main keyboard's.
	/// </summary>
	public virtual float GetAxis (int player, fjPlayAxis axis) {
		float v = Input.GetAxis("Joy" + player + " " + axisNames[(int)axis]);
		string key = keyboardAxes[(int)axis];
		if (v == 0f && key != null && IsMainKeyboard(player)) v = Input.GetAxis(key);
		return v;
	}

	protected virtual bool Button (int player, string control, string key, bool down) {
		string name = "Joy" + player + " " + control;
		if (down ? Input.GetButtonDown(name) : Input.GetButton(name)) return true;
		return key != null && IsMainKeyboard(player) && (down ? Input.GetKeyDown(key) : Input.GetKey(key));
	}

	protected virtual bool Action (int player, int n, bool down) {
		return Button(player, "Fire" + n, keyboardActions[n - 1], down);
	}

	public virtual bool GetAction1 (int player = 1) { return Action(player, 1, false); }
	public virtual bool GetAction2 (int player = 1) { return Action(player, 2, false); }
	public virtual bool GetAction4 (int player = 1) { return Action(player, 4, false); }
	public virtual bool GetAction1Down (int player = 1) { return Action(player, 1, true); }
	public virtual bool GetAction2Down (int player = 1) { return Action(player, 2, true); }
	public virtual bool GetAction3Down (int player = 1) { return Action(player, 3, true); }
	public virtual bool GetAction4Down (int player = 1) { return Action(player, 4, true); }

	public virtual bool LeftBumper (int player) { return Button(player, "LeftBumper", "left shift", false); }
	public virtual bool RightBumper (int player) { return Button(player, "RightBumper", "mouse1", false); }

	public virtual bool GetDPADUPDown () { return Button(1, "DPadUp", "up", true); }
	public virtual bool GetDPADDOWNDown () { return Button(1, "DPadDown", "down", true); }
	public virtual bool GetDPADLEFTDown () { return Button(1, "DPadLeft", "left", true); }
	public virtual bool GetDPADRIGHTDown () { return Button(1, "DPadRight", "right", true); }
}
