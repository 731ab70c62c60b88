using UnityEngine;

// hold item and used to position frogs hands
[System.Serializable]
public class fjFrogItemPlacement : MonoBehaviour {


	protected bool held; // flag if item is held

	protected fjFrogLimbPlacer[] limbs; // list of hold position holders

	public fjFrogLimbPlacer leadLimb; // allow to choose lead limb

	public GameObject limbParent; // allow for specific limb search

	public virtual void Main() {}

	// allows for dynamic array setting
	public virtual fjFrogLimbPlacer[] GetLimbs() {
		// Built once and cached; limbs added or removed later are not picked up.
		if (limbs == null) { // we haven't initalised the list

			// we want to find the limb holder
			if (!limbParent) limbs = gameObject.GetComponentsInChildren<fjFrogLimbPlacer>(); // get all
			else limbs = limbParent.GetComponentsInChildren<fjFrogLimbPlacer>(); // get all using custom
			Rigidbody body = gameObject.GetComponent<Rigidbody>(); // see if we have a rigid body

			for (int i = 0; i < limbs.Length; i++) { // go though and set ridgid bodies
				// Without a Rigidbody the limbs get no body and return their own transform.
				if (body) {
					limbs[i].SetBody(body);
				}
			}
		}
		return limbs; // return the list
	}






	// state calls to see if item is held
	public virtual bool GetHeld() {
		return held;
	}
}
