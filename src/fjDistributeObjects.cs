/*
 * On Start, finds a scatter component and, up to totalObjects times, asks it to move this
 * transform onto the ground at an unused waypoint. It then instantiates a random prefab from
 * objectList at that pose. Failed drops are skipped, so fewer objects may appear.
 */
using System;
using UnityEngine;

[System.Serializable]
public class fjDistributeObjects : MonoBehaviour
{
	public int totalObjects = 100;
	public GameObject[] objectList;
	protected fjScatterObjects scatter;
	public bool resetvars;
	public bool orientateToLandscape = true;
	
	public virtual void Awake()
	{
		if (resetvars)
			fjSecretaseFlight.resetVars();
	}

	public virtual void Start()
	{
		scatter = (fjScatterObjects)UnityEngine.Object.FindObjectOfType(typeof(fjScatterObjects));
		DistributeObjects();
	}

	public virtual void DistributeObjects()
	{
		for(int i = 0; i < totalObjects; i++)
		{
			if (!scatter.DropObject(transform, orientateToLandscape))
				continue;
			
			int r = UnityEngine.Random.Range(0, objectList.Length);
			
			GameObject o = (GameObject)UnityEngine.Object.Instantiate(objectList[r], transform.position, transform.rotation);
		}
	}	
}
