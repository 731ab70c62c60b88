/*
 * Gives an item a virtual ActivateWeapon hook that does nothing unless a subclass overrides it.
 */
using UnityEngine;
[System.Serializable]
public class fjControlledItem : MonoBehaviour
{
	/// <summary>
	/// The signature matches the callbackCarry delegate, so this method can be passed to
	/// fjCarryItem.AddCallback.
	/// </summary>
	public virtual void ActivateWeapon(fjFrogData fd)
	{}
}
