/*
 * Animates frog eyes by rewriting UVs on this frog's own copy of the skinned mesh. A master
 * instance, found through GetMaster, loads a JSON eye template from Resources once and keeps
 * default left and right UVEye objects, which each renderer clones at Start. Start shows open eyes
 * and launches AutomaticEyes, which every 5 to 9 seconds calls eyeAction to start a blink or wink
 * coroutine. The coroutines step an angle by 10 degrees per frame, pass its sine to UVEye and
 * write the result to the mesh, and the acting flag keeps a second action from being started.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Frog eye renderer. - main script for controlling eyes.
/// </summary>
[System.Serializable]
public class FrogEyeRenderer : MonoBehaviour {
	
	/// <summary>
	/// The global master static reference.
	/// </summary>
	[System.NonSerialized]
	private static FrogEyeRenderer instance;
	
	/// <summary>
	/// Set by init after the template loads, so later GetMaster calls skip reloading.
	/// </summary>
	private bool isInited;
	
	/// <summary>
	/// Template eyes filled only on the master; renderers copy them through CloneLeftEye and
	/// CloneRightEye.
	/// </summary>
	private UVEye defaultLeftEye;
	private UVEye defaultRightEye;
	
	/// <summary>
	/// This frog's own copies, driven by the animation coroutines.
	/// </summary>
	private UVEye leftEye;
	private UVEye rightEye;
	
	private Mesh mesh;
	/// <summary>
	/// UVEye methods write eye vertices into this array in place, and the same array is then
	/// assigned back to the mesh.
	/// </summary>
	private Vector2[] uvs;
	private float eyeSin;

	/// <summary>
	/// True while a blink, wink or look coroutine runs; eyeAction returns early while it is set,
	/// and each coroutine loops until it clears it.
	/// </summary>
	private bool acting;
	
	public bool eyesActive;
	
	public	FrogEyeRenderer()
	{
		defaultLeftEye=new UVEye();
		defaultRightEye=new UVEye();
		leftEye=new UVEye();
		rightEye=new UVEye();
	}
	
	/// <summary>
	/// Finds the first FrogEyeRenderer in the scene when none is cached, then makes sure its
	/// template is loaded; init returns at once on later calls.
	/// </summary>
	public static FrogEyeRenderer GetMaster ()
	{
		if  (!instance) instance = (FrogEyeRenderer)FindObjectOfType(typeof(FrogEyeRenderer));


		instance.init();
		

		
		return instance;
		
	}
	
	public virtual void init()
	{
		if (isInited) return;
		LoadEyeData();
		isInited=true;
	}
	
	public virtual void LoadEyeData()
	{
		// Resources.Load takes the path relative to a Resources folder and without the .txt
		// extension that FrogEyeCollection writes.
		var filePath="frogs/eyes/eyeTemplate";
		TextAsset eyeTemplate=(TextAsset)Resources.Load(filePath);
		
		// The JSON holds leftEye and rightEye tables in the form produced by UVEye.GenerateHash.
		var importedJSON=MiniJSON.jsonDecode(eyeTemplate.text) as Hashtable;
		
		var leftEyeData=importedJSON["leftEye"] as Hashtable;
		var rightEyeData=importedJSON["rightEye"] as Hashtable;
		
		defaultLeftEye.GenerateFromHash(leftEyeData);
		defaultRightEye.GenerateFromHash(rightEyeData);
		
	}
	
	public virtual UVEye CloneLeftEye()
	{
		return defaultLeftEye.Clone();
	}
	
	public virtual UVEye CloneRightEye()
	{
		return defaultRightEye.Clone();
	}
	
	
	public virtual void Start() {
	
		//grab required components
		Mesh _mesh=null;
		// Each frog blinks its own copy of the mesh, so frogs sharing a mesh asset don't blink together.
		// uvs holds the mesh's UVs at Start and is reused as the base array for every later frame.
		_mesh=(Mesh)Instantiate(((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh);
		((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh=_mesh;
		uvs=_mesh.uv;
		
		mesh=_mesh;
		
		// Clones keep this frog's marker tables separate from the master's.
		leftEye=GetMaster().CloneLeftEye();
		rightEye=GetMaster().CloneRightEye();
		
		
		
		((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh.uv=leftEye.blinkLeft(rightEye.blinkRight(uvs,0),0);
		
		
		// Eyes start open: t of 0 above puts every lid marker at its base UV.
		StartCoroutine(AutomaticEyes());
	}


	public virtual IEnumerator AutomaticEyes () {
		// Keeps a second call from starting a parallel loop; OnDisable clears eyesActive so the
		// loop ends after its current wait.
		if (eyesActive) yield break;
		
		eyesActive=true;
		while (eyesActive)
		{
			// Random.Range on floats includes both ends, so waits run from 5 to 9 seconds.
			yield return new WaitForSeconds(5+UnityEngine.Random.Range(0.0f,4.0f));
			eyeAction();
		}
	}
	
	
	public virtual void eyeAction()
	{
		if (acting) return;
		
		// The integer overload excludes the upper bound, giving 0 to 4: three values blink and two
		// wink.
		int action=UnityEngine.Random.Range(0,5);

	    switch (action)
	    {
		    case 0:
		        StartCoroutine(sinBlink());
		        break;
		    case 1:
		        StartCoroutine(sinBlink());
		        break;
			case 2:
				StartCoroutine(sinWink());
				break;
			case 3:
				StartCoroutine(sinWink());
				break;
			case 4:
				StartCoroutine(sinBlink());
				break;
			default:
				break;
	    }
	}
	
	public virtual void OnDisable()
	{
		eyesActive=false;
		
		// Restores open eyes and clears acting so a later action can run.
		if (mesh!=null && leftEye!=null && rightEye!=null)
			mesh.uv=leftEye.blinkLeft(rightEye.blinkRight(uvs,0),0);
		acting=false;
		
	}
	
	public virtual IEnumerator sinLookUp() {
		acting=true;
		
		// Runs eyeSin from -180 to 180 over 36 frames; sinFact = -(sin+1) is 0 at -90, -1 at 0 and
		// -2 at 90, which lookAround clamps to -1, so the pupils shift down in v and return.
		eyeSin=-180;
		while (acting)
		{
			eyeSin+=10;
			if (eyeSin >=180)
			{
				acting=false;
				((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh.uv=leftEye.lookAround(rightEye.lookAround(uvs,0,0),0,0);
			}
			else
			{
				float sinFact=Mathf.Sin(eyeSin*Mathf.PI/180);
				sinFact=-(sinFact+1);
				((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh.uv=leftEye.lookAround(rightEye.lookAround(uvs,0,sinFact),0,sinFact);
				yield return null;
			}

		}
		
	
	}
	
	
	public virtual IEnumerator sinWink() {
		acting=true;
		
		eyeSin=0;
		while (acting)
		{
			// 36 frames cover one sine period; only the right-eye markers move, and at the end
			// both eyes are reset to open.
			eyeSin+=10;
			if (eyeSin >=360)
			{
				acting=false;
				((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh.uv=leftEye.blinkLeft(rightEye.blinkRight(uvs,0),0);
			}
			else
			{
				float sinFact=Mathf.Sin(eyeSin*Mathf.PI/180);
				((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh.uv=rightEye.blinkRight(uvs,sinFact);
				yield return null;
			}

		}
		
	}

	
	public virtual IEnumerator sinBlink() {
		acting=true;
		
		eyeSin=0;
		while (acting)
		{
			eyeSin+=10;
			if (eyeSin >=360)
			{
				acting=false;
				((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh.uv=leftEye.blinkLeft(rightEye.blinkRight(uvs,0),0);
			}
			else
			{
				// Same timing as sinWink for both eyes; blinkRight's returned array goes into
				// blinkLeft, so both eyes land in one array.
				float sinFact=Mathf.Sin(eyeSin*Mathf.PI/180);
				((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh.uv=leftEye.blinkLeft(rightEye.blinkRight(uvs,sinFact),sinFact);
				yield return null;
			}

		}
		
	}

	public virtual IEnumerator sinLook() {
		acting=true;
		
		eyeSin=0;
		while (acting)
		{
			eyeSin+=10;
			if (eyeSin >=360)
			{
				acting=false;
				((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh.uv=leftEye.lookAround(rightEye.lookAround(uvs,0,0),0,0);
			}
			else
			{
				// Sine and cosine trace a circle, moving each pupil around a loop of 0.03 UV
				// radius before the reset.
				float sinFact=Mathf.Sin(eyeSin*Mathf.PI/180);
				float cosFact=Mathf.Cos(eyeSin*Mathf.PI/180);
				
				((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh.uv=leftEye.lookAround(rightEye.lookAround(uvs,sinFact,cosFact),sinFact,cosFact);

				yield return null;
			}

		}
		
	}
	
	public virtual void Blink()
	{
	}
	
}
