/*
 * Tags itself "FrogInteraction" and passes an interaction's "frog" entry to
 * placementSlot.StartHold, which is not immediate. While triggerOnActive is set, Update copies the
 * slot's occupied flag onto this collider's isTrigger every frame.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class fjFrogSelectPlacement : MonoBehaviour {

	public fjFrogPlacement placementSlot;

	public bool triggerOnActive = true;



	public virtual void Start () 
	{

		gameObject.tag = "FrogInteraction";
		
	}

	public virtual void Update () {

		if (placementSlot != null && triggerOnActive)
				collider.isTrigger = placementSlot.occupied;//disable interaction while somebody is on it
		
	}





	/// <summary>
	/// A Hashtable without the "frog" key is ignored.
	/// </summary>
	public virtual void ActivateInteraction(Hashtable _data){

		if (_data.Contains("frog")){
				fjFrogData frogData = _data["frog"] as fjFrogData;
			if (placementSlot != null)
				placementSlot.StartHold(frogData);
			else
				Debug.Log("WARNING NO PLACEMENT ASSIGNED");
		}

	}



}
