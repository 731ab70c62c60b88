/*
 * Scrolls each listed material's main texture by a per-second speed and wraps each running offset
 * into the 0 to 1 range. The three arrays are matched by index, and Start turns on the work in
 * Update only when their lengths agree.
 */
using UnityEngine;

[System.Serializable]
public class MaterialOffsetController : MonoBehaviour {

	public	Material[] materials;
	public	Vector2[] displace;
	public	Vector2[] offset;

	private	bool	isActive;

	// Use this for initialization
	public virtual void Start () {
		if(materials.Length == displace.Length && materials.Length == offset.Length)
			isActive = true;
		else
			print("OFFSET CONTROLLER NOT CONFIGURED PROPERLY");
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
		if(isActive) {
			for(int i = 0; i < materials.Length; i++) {
					offset[i] += (Time.deltaTime * displace[i]);
					// Each check shifts by one whole unit, so an x of 1.02 becomes 0.02 and an x
					// of -0.03 becomes 0.97.
					offset[i].x = offset[i].x <= 1 ? offset[i].x : offset[i].x - 1;
				offset[i].x = offset[i].x >= 0 ? offset[i].x : offset[i].x + 1;
				offset[i].y = offset[i].y <= 1 ? offset[i].y : offset[i].y - 1;
				offset[i].y = offset[i].y >= 0 ? offset[i].y : offset[i].y + 1;
				
				materials[i].mainTextureOffset = offset[i];
			}
		}
	}
}
