/*
 * Forwards bullet and explosion hits to target; because shotCount is incremented before the check,
 * every bullet hit passes through.
 */
using UnityEngine;

[System.Serializable]
public class fjSecretaseEvents : MonoBehaviour {
	public fjSecretaseFlight target;
	
	protected int shotCount = 0;
	
	public void HitByBullet () {
		Debug.Log("hitbybullet fjSecretaseEvents");
		shotCount ++;
		if(shotCount > 0)
			target.HitByBullet();
	}
	
	public void HitExplosion () {
		target.HitExplosion();
	}
	
	public void Main () {
	}
}
