/*
 * Weapon base with empty virtual activate and deactivate hooks; subclasses override them, and no
 * code here sets its fields.
 */
using UnityEngine;

[System.Serializable]
public class fjWeaponController : MonoBehaviour
{
		
	protected fjProjectileLauncher projectileLauncher;
	protected fjCameraMaker cameraMaker;

	protected bool canShoot;

	public virtual void ActivateWeapon(fjFrogData fd)
	{
	
	}

	public virtual void DeactivateWeapon()
	{
	
	}
	

}
