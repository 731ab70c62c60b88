using UnityEngine;

[System.Serializable]
public class fjFocusIKLocation : MonoBehaviour
{

	/// <summary>
	/// left hand
	/// </summary>
	public fjHand attraction = fjHand.LEFT;
	
	/// <summary>
	/// Empty; this component just holds the hand setting.
	/// </summary>
	public virtual void Start()
	{
	}
}
