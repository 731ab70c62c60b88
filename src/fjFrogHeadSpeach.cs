/*
 * Makes a rigidbody shout a random phrase as a trail of letters while it flies fast. Start finds
 * the scene's fjLetterDrop, or spawns one from a prefab, and enables dropping only when one is
 * available. Update starts the updateDrop coroutine once travel in one frame exceeds startDist and
 * the body has been non-kinematic for over half a second. The coroutine picks a phrase and passes
 * one character every 0.25 s to fjLetterDrop.dropLetter at this object's position, until the
 * phrase runs out, the body slows down or it turns kinematic. canStartDrop and isDropping keep a
 * single drop running at a time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fjFrogHeadSpeach : MonoBehaviour
{

	private Transform trackTransform;

	private fjLetterDrop letterDrop ;
	private bool isDropping ;


	private Vector3 lastPos ;
	/// <summary>
	/// A drop starts only when travel in one frame exceeds this; at 60 frames per second that means
	/// a speed above 45 units per second.
	/// </summary>
	private float startDist = 0.75f ;
	/// <summary>
	/// Start replaces this with startDist * 0.3 = 0.225, and a running drop ends once travel per
	/// frame is at or below that.
	/// </summary>
	private float breakDist = 5.0f;

	private Rigidbody rb ;

	private int currentLetter ;

	private string letterSet = "AAIE" ;
	private bool inValid = true;
	private float timeSinceKinematic;

	private bool canStartDrop = true ;
	private float myDeltaTime ;
	private bool dropEnabled;

	public void Start ()
	{
		currentLetter = 0 ;
		rb = rigidbody;

		// Without a rigidbody, dropEnabled and inValid keep their defaults (false and true), so
		// Update does nothing.
		if(rb == null) return ;

		letterDrop = FindObjectOfType( typeof(fjLetterDrop) ) as fjLetterDrop;

		if(!letterDrop)
		{
			Debug.Log("fjLetterDropper is NOT IN THE SCENE BUT FROG NEEDS TO SHOUT Y'ALL");
			GameObject prefab = Resources.Load("world/effects/fjLetterDropper") as GameObject;
			
			if(prefab != null)
			{
				GameObject myObj ;
				myObj = Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
				letterDrop = myObj.GetComponent<fjLetterDrop>();
			}

			if(!letterDrop) dropEnabled = false ;
			else dropEnabled = true;

		}
		else
		{
			dropEnabled = true;
		}

		if(!(trackTransform)) trackTransform = transform;

		inValid = false;
		breakDist = startDist * 0.3f ;
	}

	public void Update ()
	{
		if(!dropEnabled) return ;
		if(inValid) return ;

		if(!canStartDrop) return ;
		if(isDropping) return ;

		myDeltaTime = Time.deltaTime ;

		// While the body is kinematic, timeSinceKinematic is refreshed every frame, so the
		// half-second delay counts from when it last stopped being kinematic.
		if( !rb.isKinematic )
		{
			float dst = rb.velocity.magnitude * Time.deltaTime ;
			if(dst > startDist)
			{
				//only drop letters after being in the air for more than 500 ms
				if(Time.time-timeSinceKinematic > 0.5f ) StartCoroutine(updateDrop());
			}
		}
		else timeSinceKinematic = Time.time ;


	}

	public virtual IEnumerator updateDrop ()
	{
		if(!isDropping)
		{
			canStartDrop = false ;
			isDropping = true;
			currentLetter = 0 ;

			int myword = Random.Range(0,12);
			switch (myword)
			{
			case 0:			  
				letterSet = "AAAIIIIEEEEEEEEEEEEE";
				break;
			case 1:			  
				letterSet = "WWWEEEEEEEEEEEEEEEE";
				break;
			case 2:			  
				letterSet = "FFFFFUUUUUUUUUUUUUURROOOG";
				break;
			case 3:			  
				letterSet = "FFFFFFRRRRRROOOOOOOAAAAAAAGG";
				break;
			case 4:			  
				letterSet = "HOLY    SHIIIIIIIIIIIIII";
				break;
			case 5:			  
				letterSet = "YIIIPPPEEEEEEEEEEEEEE";
				break;
			case 6:			  
				letterSet = "GEENNNNNYYYYYY....PLEAAAA";
				break;
			case 7:			  
				letterSet = "I CAN SEE MY HOUSE FROM HEEEEEEERER";
				break;
			case 8:			  
				letterSet = "WHAAAAAT THE HEEEEEEEEEEELLLLLLLLL";
				break;
			case 9:			  
				letterSet = "OOUUUUUYYYYYYAAAAAAAAA";
				break;
			case 10:			  
				letterSet = "FFFFAAAAAYYYYYYYJJJJJJUUUUUU";
				break;
			case 11:			  
				letterSet = "BAAAAAAAWWWWWWWWWWB";
				break;
			default :		  
				letterSet = "HOLY    SHIIIIIIIIIIIIII";
				break;
			}

			while(isDropping)
			{
				float dst = rb.velocity.magnitude * myDeltaTime;
				if( !rb.isKinematic )
				{
					string myLetter = ""+letterSet[currentLetter];
					// Characters the dropper has no cell for, such as spaces with its default
					// letters, drop nothing but still advance currentLetter, which leaves a gap in
					// the sequence offsets. Travel times 27 becomes the speed, so 1.0 unit per
					// frame gives 27.
					letterDrop.dropLetter(myLetter, trackTransform, dst * 27.0f, currentLetter);
					currentLetter ++ ;
					if(currentLetter >= letterSet.Length || dst <= breakDist) isDropping = false ;
				}
				else isDropping = false ;

				// dst is never negative, so this is at most 0.25, and the clamp makes each wait
				// exactly 0.25 s.
				float wait = 0.25f - dst / 2.0f;
				if(wait < 0.25f) wait = 0.25f ;
                yield return new WaitForSeconds(wait);
			}

			canStartDrop = true;
		}
		else
		{
			yield break ;
		}

	}


	/// <summary>
	/// Ends the drop and its coroutine, which would not reach its own reset of canStartDrop, so
	/// that is set back to true here for Update to start a drop again once enabled.
	/// </summary>
	public void OnDisable()
	{
		isDropping = false ;
		StopAllCoroutines();
		canStartDrop = true ;
	}

}
