/*
 * Makes the tongue flick in and out at random. A coroutine started in Start hides the renderer,
 * then loops forever: it waits a few seconds, shows the renderer and scales the object's local y
 * up with iTween, waits 0.5 to 5 seconds, then scales it back down and hides it.
 */
using System.Collections;
using System;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class TongueController : MonoBehaviour {

	private bool tActive;
	
    public TongueController () {
		
    }

    public void Start () {
		tActive=true;
		StartCoroutine (flickerTongue());
	}
	
    public void OnDisable() {
		tActive=false;
    }
	public void OnEnable () {
		
		
    }

    public IEnumerator flickerTongue () {
		renderer.enabled=false;
		while(true){
			// Both arguments are ints, so Range picks a whole number of seconds from 5 to 9; the
			// upper bound is excluded.
			yield return new WaitForSeconds(UnityEngine.Random.Range(5,10));
			yield return StartCoroutine (showTongue());
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f,5));
			yield return StartCoroutine (hideTongue());
			
			yield return null;
		}
		
    }
    public IEnumerator hideTongue () {
		Hash args=new Hash();
		args.Add("time",0.5f);
		args.Add("y",0.01f);
		args.Add("easetype","easeInBack");
		args.Add("islocal",true);
		iTween.ScaleTo(gameObject, args);
		yield return new WaitForSeconds(0.5f);
		renderer.enabled=false;
		yield break;
    }

    public IEnumerator showTongue () {
		renderer.enabled=true;
		Hash args=new Hash();
		args.Add("time",0.5f);
		args.Add("y",1f);
		args.Add("easetype","easeOutElastic");
		args.Add("islocal",true);
		iTween.ScaleTo(gameObject, args);
		yield return new WaitForSeconds(0.5f);
		yield break;
    }
}
