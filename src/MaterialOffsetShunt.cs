/*
 * Moves the material's vertical texture offset up by 0.125 after each pause, going from 0 up to 1
 * and then back to 0. That gives nine positions, and the loop runs for as long as the coroutine is
 * alive.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MaterialOffsetShunt : MonoBehaviour {

	public	Material	material;
	protected float 	offset = 0;

	private	bool	isActive;

	// Use this for initialization
	public virtual void Start () {
		StartCoroutine( shuntMaterial());
	}
	
	public virtual IEnumerator shuntMaterial() {
		
		// Random.Range with two ints leaves out its upper bound, so each pause lasts 3 or 4
		// seconds.
		float	delay = Random.Range(3,5);
		
		while(true) {
			Vector2 textureOffset = material.mainTextureOffset;
			textureOffset.y = offset;
			material.mainTextureOffset = textureOffset;
			yield return new WaitForSeconds(delay);
			offset += 0.125f;
			if(offset > 1) offset = 0;
			
			delay = Random.Range(3,5);
		}
	
	}
	
}
