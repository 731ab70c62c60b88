/*
 * Runs a timed intro. The renderer stays hidden for two seconds, then the laugh plays and the
 * renderer shows; after five more seconds one scene loads, and the coroutine waits for a click or
 * fire button before loading a second scene.
 */
using UnityEngine;
using System.Collections;

public class StartScene : MonoBehaviour {
	
	protected  bool  isWaiting = true ;
	public  AudioSource  laugh;
	public  Renderer  rend;
	
	public  virtual   IEnumerator  Start (){
		rend.enabled = false ;
		yield return new WaitForSeconds (2 );
		laugh.Play ();
		rend.enabled = true ;
		yield return new WaitForSeconds (5 );
		// This object is kept across the load so the coroutine keeps running in the next scene and
		// can wait for input there.
		DontDestroyOnLoad (gameObject);
		Application.LoadLevel ("OuyaGoldiePiano");
		while(isWaiting) {
			if (Input.GetMouseButtonDown(0) || Input.GetButtonDown("Joy1 Fire1") || Input.GetButtonDown("Joy1 Fire2") || Input.GetButtonDown("Joy2 Fire1") || Input.GetButtonDown("Joy2 Fire2")) {
				isWaiting = false ;
			} else {
				yield return null;
			}
		}
		Application.LoadLevel ("OuyaGoldilocksScene_final");
		Destroy (gameObject , 0.1f);
	}
	
	public  virtual  void  OnDisable (){
		isWaiting = false ;
	}
}
