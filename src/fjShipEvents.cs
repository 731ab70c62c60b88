/*
 * Relays bullet and explosion hits to a fjSpaceShipController and runs its explosion coroutine on
 * this component; every bullet hit is forwarded.
 */
using UnityEngine;

[System.Serializable]
public class fjShipEvents : MonoBehaviour
{
		public fjSpaceShipController target;
	
		protected int shotCount = 0;
	
		public void HitByBullet ()
		{
				Debug.Log ("hitbybullet fjCarEvents");
				shotCount++;
				if (shotCount > 0)
						target.HitByBullet ();
		}
	
		public void HitExplosion ()
		{
				StartCoroutine (target.HitExplosion ());
		}
	
		public void Main ()
		{
		}
}
