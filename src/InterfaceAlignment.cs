/*
 * Finds a ScaleToFitInterface in the scene on Awake and, if one exists, registers this transform
 * with the chosen alignment.
 */
using UnityEngine;
 
[System.Serializable]
public class InterfaceAlignment : MonoBehaviour
{
	public ScaleAlignment scaleAlignment = ScaleAlignment.CENTER;
 
	public virtual void Awake()
	{
 	 
		var interfaceScaler = FindObjectOfType(typeof(ScaleToFitInterface) ) as ScaleToFitInterface;
 
		if(interfaceScaler!=null) {
			interfaceScaler.addInterfaceGameObject(transform,  scaleAlignment) ;
		}
	}
 
}
