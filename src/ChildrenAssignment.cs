using UnityEngine;
 
/** assign parents to children in the editor, we do this so prefab
	files can be constant in hierarchy, but still can be assigned in the editor
	instead of coding */
[System.Serializable]
public class ChildrenAssignment : MonoBehaviour
{
	public Transform[] children;
 
	public virtual void Awake()
	{
		// Runs in Awake, so these parents are set before any Start; a null entry throws here.
		foreach(Transform child in children) 
			child.parent = this.transform;
 
	}
}
