/*
 * Animates one letter quad for fjLetterDrop, which on each render calls UpdatePosition and then
 * updateVerts and copies corners A to D into its mesh. A start method picks the voice or score
 * layout, and a coroutine then drives the transform's scale with iTween. updateVerts reads that
 * scale in three ways: x is the quad's half-size, y minus 1 is a collapse factor, and z minus 1 is
 * the rise rate used by Update. stopRoutine ends the letter's life by marking it finished at zero
 * size.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fjLetterController : MonoBehaviour {
	
	public fjLetterDrop letterDrop ;
	public Vector3 A;
	public Vector3 B;
	public Vector3 C;
	public Vector3 D;
	public bool isFinished;

	private float moveUp = 0;
	private float myScale = 1;
	public float turnAway = 0 ;
	
	public float maxSpeed = 0.1f ;
	public int sequence = 0;
	public float timePassed = 0;
	private float startTime;
	public Vector3 displaceVector= new Vector3(1,0,0);
	public Vector3 myLoc;

	protected float moveUpSpeed = 5.0f ;
	protected string DisplayType = "voice" ;
	protected float LetterDuration = 3.0f ;

	public virtual void startController(float speed)
	{
		DisplayType = "voice" ;
		maxSpeed = 0.3f;
		startTime = Time.time ;
		// For example, speed 27 gives 0.3 + 0.81 = 1.11, capped at 2. This becomes the x-scale
		// target and so the quad's half-size.
		maxSpeed += speed * 0.03f;
		if(maxSpeed > 2.0f) maxSpeed = 2.0f ;
		myLoc = transform.position ;
		moveUpSpeed = 5.0f ;
		StartCoroutine(animateController()) ;
	}
	
	public virtual void startControllerScore(float speed)
	{
		DisplayType = "score" ;
		maxSpeed = speed * 0.05f;
		startTime = Time.time ;
		if(maxSpeed > 2.0f) maxSpeed = 2.0f ;
		myLoc = transform.position + new Vector3(0, 1.0f, 0);		
		moveUpSpeed = 0.5f ;
		StartCoroutine(ScoreAnimateController()) ;
		LetterDuration = maxSpeed + 1.0f ;
	}
	
	
	public virtual void UpdatePosition(Transform targetCamera)
	{
		
		switch(DisplayType)
		{
		case "voice" :
			transform.position = myLoc + targetCamera.right * sequence * timePassed * 1.0f ;
			break ;
		case "score" :
			transform.position = myLoc - targetCamera.right * sequence * maxSpeed * 1.0f ;
			break ;
		default :
			transform.position = myLoc + targetCamera.right * sequence * timePassed * 1.0f ;
			break ;
		}
		
		transform.LookAt(targetCamera.position, targetCamera.up);
		
	}
	
	
	
	public virtual void Update () {
		if(!isFinished) 
		{
			timePassed = (Time.time - startTime) /  LetterDuration;
			if(timePassed > 1) timePassed = 1 ;
			
			// moveUp is set by updateVerts. A z scale of 2 gives 1 * 5 = 5 units per second upward
			// for voice letters, and z 1.5 gives 0.5 * 0.5 = 0.25 for score letters.
			myLoc.y += moveUp * moveUpSpeed * Time.deltaTime;
		}
		
	}
	
	public virtual IEnumerator  ScoreAnimateController () {
		
		transform.localScale = new Vector3(0.001f, 1, 1);
		moveUp = 0;
		iTween.ScaleTo(gameObject, iTween.Hash("time", 0.6f,    "scale", new Vector3( maxSpeed ,1 ,1.5f ) ));
		yield return new WaitForSeconds(0.8f);
		iTween.ScaleTo(gameObject, iTween.Hash("time", 0.9f,    "scale", new Vector3( maxSpeed ,1 ,1.5f) ));
		
		yield return new WaitForSeconds(2.2f);
		iTween.ScaleTo(gameObject, iTween.Hash("time", 0.3f,    "scale", new Vector3( maxSpeed ,2.3f,1.5f)  ));
		
		yield return new WaitForSeconds(0.4f);
		
		stopRoutine();
		
	}
	
	
	public virtual IEnumerator  animateController () {
		
		transform.localScale = new Vector3(0.001f, 1, 1);
		moveUp = 0;
		iTween.ScaleTo(gameObject, iTween.Hash("time", 0.6f,    "scale", new Vector3( maxSpeed ,1 ,2 ) ));
		yield return new WaitForSeconds(0.8f);
		iTween.ScaleTo(gameObject, iTween.Hash("time", 0.9f,    "scale", new Vector3( maxSpeed ,1 ,2) ));
		
		yield return new WaitForSeconds(2.2f);
		// Growing y to 2.3 pushes turnAway past 1, where it is capped, so normUp and normRight
		// shrink to zero and the quad collapses to its centre.
		iTween.ScaleTo(gameObject, iTween.Hash("time", 0.3f,    "scale", new Vector3( maxSpeed ,2.3f,2)  ));
		
		yield return new WaitForSeconds(0.4f);
		
		stopRoutine();
		
	}
	
	public virtual void stopRoutine()
	{
		// myScale is zeroed before the isFinished check, so the size is zero even after OnDisable.
		// With isFinished true, updateVerts keeps myScale at 0 and puts all four corners at the
		// centre.
		myScale = 0;
		
		if(isFinished) return ;
		isFinished = true;
		updateVerts();
		
	}
	
	
	
	public virtual void OnDisable(){  isFinished = true; }
	
	public virtual void updateVerts()
	{
		if(!isFinished) myScale = transform.localScale.x ;
		
		turnAway = transform.localScale.y - 1 ;
		if(turnAway > 1) turnAway = 1;
		
		moveUp = transform.localScale.z  - 1 ;
		
		Vector3 normUp = transform.up - transform.up * turnAway ;
		Vector3 normRight = transform.right- transform.right *turnAway;
		
		A =  transform.position + (-normRight + normUp)*myScale;
		B =  transform.position + (normRight+normUp)*myScale;
		C =  transform.position + (-normRight -normUp)*myScale ;
		D =  transform.position + (normRight-normUp)*myScale;
		
		
	}
}
