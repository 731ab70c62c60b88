/*
 * Turns the TextManager on resourceGameObject into letter sizes for TextDisplay: a width is that
 * character's factor times the display width. init fetches the manager only while quadManager is
 * unset.
 */
using UnityEngine;
 
[System.Serializable]
public class TextModel : MeshObject
{
 
	public GameObject resourceGameObject;
 
	public override void init()
	{
		base.init();
 
 
		if(quadManager == null) {
			quadManager = resourceGameObject.GetComponent(typeof(TextManager)) as TextManager;
		}
	 
	}
 
	public override  void  DestroyObjects() { 
		base.DestroyObjects();
	}
 
	public virtual float  getSpaceWidth()
	{
		var percent = quadManager.getSpacePercent();
		return percent*quadManager.getDisplayWidth();
	}
 
	public override  void  populateMesh() {
		base.populateMesh();
	}
 
	public virtual float  getLetterShift(string l)
	{	
		var percent = quadManager.getLetterPercent(l);
		var fullWidth = quadManager.getDisplayWidth();
		// Half the unused part of the cell, negative; e.g. factor 0.6 and width 1 give -0.2.
		return -(1-percent)*fullWidth*0.5f;
	}
 
	public virtual float  getWidth(string l) {
		var percent = quadManager.getLetterPercent(l);
		return percent*quadManager.getDisplayWidth();
	}
 
	public virtual float  getHeight(string l){
		return quadManager.getDisplayHeight();
	}
}
