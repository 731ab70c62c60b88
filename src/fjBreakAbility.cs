using UnityEngine;
[System.Serializable]
public class fjBreakAbility
{
	//break on a certain amount of force 
	public bool breakForceEnabled =true;
	/// <summary>
	/// Force and torque limits read with breakForceEnabled.
	/// </summary>
	public float breakForce=75;
	public float breakTorque =1000;	
}
