/*
 * Makes sure one object named "OuyaGameObject" exists, and creates it from the ouya prefab when
 * the scene has none.
 */
using UnityEngine;

public class OuyaCheckObject : MonoBehaviour {
	public  GameObject  ouya;
	
	public  virtual  void  Start (){
		GameObject  ouyaObject  = GameObject.Find ("OuyaGameObject") ;
		if(ouyaObject == null) {
			ouyaObject = Instantiate (ouya) as GameObject;
			ouyaObject.name = "OuyaGameObject" ;
		}
	}
	
	public  virtual  void  Update (){
	}
}
