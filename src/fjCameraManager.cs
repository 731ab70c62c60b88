/*
 * Tracks the game's cameras in three lists by type (gameplay, shared, movie) and, after each
 * frame's updates, decides which are shown. Any enabled movie camera turns off all shared and
 * gameplay cameras; otherwise the enabled shared and gameplay cameras split the screen, and the
 * default camera is shown only when none are. It is a lazily found or created singleton that also
 * holds the draw distance fjCameraLayers reads before each render and keeps the audio listener on
 * the first living player frog. Registration gives each camera an id equal to its index in its
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class fjCameraManager : MonoBehaviour
{
	
	[System.NonSerialized]
	static public fjCameraManager instance;
	
	public Camera defaultCamera;
	public bool useSharedCamera = false;
	
	protected Camera movieCamera;
	protected bool isUsingMovieCamera;
	
	protected bool isInited = false;
	
	protected List<fjAmazingFrogCamera> gameplayCameras;
	protected List<fjAmazingFrogCamera> sharedCameras;
	
	protected List<fjAmazingFrogCamera> movieCameras;
	
	protected float maximumCullDistance = 8000f;
	
	public AudioListener audioListener;
	
	static public fjCameraManager GetInstance()
	{
		// Looks for an existing component first; failing that it attaches one to the object named
		// fjSceneManager, or to a new _fjCameraManager object when there is none.
		if(!instance)
		{
			instance = (fjCameraManager)FindObjectOfType(typeof(fjCameraManager));
			if(!instance)
			{
				GameObject sm = GameObject.Find("fjSceneManager");
				if(sm==null) sm = new GameObject("_fjCameraManager");
				instance = (fjCameraManager)sm.GetComponent(typeof(fjCameraManager));
				if(!instance) instance = (fjCameraManager)sm.AddComponent(typeof(fjCameraManager));
			}
		}
		return instance;
	}
	
	virtual public void init()
	{
		// Later calls stop here, so the cursor setup runs once; the cursor is locked everywhere
		// but hidden only outside the editor.
		if(isInited) return;
		
		Screen.lockCursor = true;
		
		if(!Application.isEditor) Screen.showCursor = false;
		
		isInited = true;
	}
	
	virtual public void AddAmazingFrogCamera(fjAmazingFrogCamera afCam)
	{
		int i = 0;
		if(afCam.cameraType==AmazingFrogCameraType.GAMEPLAY_CAMERA)
		{
			if(gameplayCameras==null) gameplayCameras = new List<fjAmazingFrogCamera>();
			Debug.Log("add gameplay cam");
			gameplayCameras.Add(afCam);
			// Ids are list indices and are renumbered after every add and removal.
			for(i=0; i<gameplayCameras.Count; i++) gameplayCameras[i].id = i;
		}
		else if(afCam.cameraType==AmazingFrogCameraType.SHARED_CAMERA)
		{
			if(sharedCameras==null) sharedCameras = new List<fjAmazingFrogCamera>();
			sharedCameras.Add(afCam);
			for(i=0; i<sharedCameras.Count; i++) sharedCameras[i].id = i;
		}
		else if(afCam.cameraType==AmazingFrogCameraType.MOVIE_CAMERA)
		{
			if(movieCameras==null) movieCameras = new List<fjAmazingFrogCamera>();
			movieCameras.Add(afCam);
			for(i=0; i<movieCameras.Count; i++) movieCameras[i].id = i;
		}
	}
	
	virtual public void RemoveAmazingFrogCamera(fjAmazingFrogCamera afCam)
	{
		if(afCam)
		{
			AmazingFrogCameraType t = afCam.cameraType;
			if(t == AmazingFrogCameraType.GAMEPLAY_CAMERA)
			{
				// Removal is by stored id, then the others are renumbered so their ids stay list
				// indices.
				if(gameplayCameras.Count > afCam.id)
					gameplayCameras.RemoveAt(afCam.id);
				for(int i=0; i<gameplayCameras.Count; i++) gameplayCameras[i].id = i;
			}
			else if(t == AmazingFrogCameraType.SHARED_CAMERA)
			{
				// An id at or past the end leaves the list unchanged, but the remaining ids are
				// still renumbered.
				if(sharedCameras.Count > afCam.id)
					sharedCameras.RemoveAt(afCam.id);
				for(int i=0; i<sharedCameras.Count; i++) sharedCameras[i].id = i;
			}
			else if(t == AmazingFrogCameraType.MOVIE_CAMERA)
			{
				if(movieCameras.Count > afCam.id)
					movieCameras.RemoveAt(afCam.id);
				for(int i=0; i<movieCameras.Count; i++) movieCameras[i].id = i;
			}
		}
	}
	
	virtual public void SetUseSharedCamera(bool use) {useSharedCamera = use;}
	virtual public bool GetUseSharedCamera() {return useSharedCamera;}
	
	virtual public Camera GetSharedCamera() {return defaultCamera;}
	
	virtual public void SetMovieCamera(Camera cam) {movieCamera = cam;}
	virtual public Transform GetMovieCameraTransform() 
	{
		// Falls back to the default camera when no movie camera has been set.
		return movieCamera ? movieCamera.transform : defaultCamera.transform;
	}
	virtual public bool IsUsingMovieCamera() {return isUsingMovieCamera;}
	virtual public void SetIsUsingMovieCamera(bool isUsing) {isUsingMovieCamera = isUsing;}
	
	virtual public void ShowWater(bool show)
	{
		// Only records the flag on each fjCameraLayers; the culling mask changes on that camera's
		// next render.
		fjCameraLayers[] cameraLayers = FindObjectsOfType<fjCameraLayers>();
		
		foreach(fjCameraLayers cam in cameraLayers)
			cam.ShowWater(show);
	}
	
	virtual public float GetDrawCullDistance() {return maximumCullDistance;}
	virtual public void SetDrawDepth(float distance) {maximumCullDistance = distance;}
	
	virtual public void CheckAudioListener()
	{
		if(!audioListener)
			audioListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		
		if(!audioListener) return;
		
		// Takes the first frog in fjScan's order that has not been killed; if every player is
		// killed the listener stays where it was.
		List<fjFrogData> players = fjScan.GetPlayerFrogs();
		for(int i=0; i<players.Count; i++)
		{
			fjFrogData frog = players[i];
			if(!frog.HasBeenKilled())
			{
				audioListener.transform.position = frog.GetCharacter().transform.position;
				break;
			}
		}
		
	}
	
	virtual public void LateUpdate()
	{
		CheckAudioListener();
		
		fjAmazingFrogCamera charCam;
		
		if (movieCameras != null) //do movie cameras first
		{
			bool useMovieCameras = false;
			// The loop only needs to know whether at least one movie camera is enabled.
			foreach(fjAmazingFrogCamera c in movieCameras)
			{
				charCam = c;
				if (charCam.GetEnabled())
					useMovieCameras = true;
			}
			
			// Movie cameras and the default camera are left as they are. Nothing in this method
			// re-enables the game cameras afterwards, so they stay out of the display list until
			// something else enables them.
			if(useMovieCameras)
			{
				//shut off game cams
				if(sharedCameras!=null)
				foreach(fjAmazingFrogCamera sCam in sharedCameras)
				{
					charCam = sCam;
					
					charCam.SetEnabled(false);
				}
				
				if(gameplayCameras!=null)
				foreach(fjAmazingFrogCamera cCam in gameplayCameras)
				{
					charCam = cCam;
					
					charCam.SetEnabled(false);
				}
				
			}
			else //regular cameras active
			{
				// Shared cameras are added before gameplay cameras, so they take the first screen
				// slots.
				List<fjAmazingFrogCamera> displayList = new List<fjAmazingFrogCamera>();
					
				if(sharedCameras!=null)
				foreach(fjAmazingFrogCamera sCam in sharedCameras)
				{
					charCam = sCam;
					
					if(charCam.GetEnabled())
					{
						displayList.Add(charCam);
					}
				}
				
				if(gameplayCameras!=null)
				foreach(fjAmazingFrogCamera cCam in gameplayCameras)
				{
					charCam = cCam;
					
					if(charCam.GetEnabled())
					{
						displayList.Add(charCam);
					}
				}
				
				int displayListCount = displayList.Count;
				
				// Only a log; a fifth camera is still laid out, with count 5 passed to each.
				if(displayListCount > 4)
					Debug.Log("WARNING TOO MANY CAMERAS IN Display List "+displayListCount);
				
				if(defaultCamera!=null)
				{
					if(displayListCount <= 0)
						defaultCamera.enabled = true;
					else
						defaultCamera.enabled = false;
				}
				
				// Slots are 1-based: with three cameras, SetCameraRect gets (1,3), (2,3) and
				// (3,3).
				int usedCameras = 0;
				foreach(fjAmazingFrogCamera cCam in displayList)
				{
					charCam = cCam;
					usedCameras++;
					charCam.SetCameraRect(usedCameras, displayListCount);
				}
			}
		}
		else //if no movie cameras...
		{
			// Same layout as above, used while no movie camera has been registered.
			List<fjAmazingFrogCamera> displayList = new List<fjAmazingFrogCamera>();
			
			if(sharedCameras!=null)
			foreach(fjAmazingFrogCamera sCam in sharedCameras)
			{
				charCam = sCam;
				
				if(charCam.GetEnabled())
				{
					displayList.Add(charCam);
				}
			}
			
			if(gameplayCameras!=null)
			foreach(fjAmazingFrogCamera cCam in gameplayCameras)
			{
				charCam = cCam;
				
				if(charCam.GetEnabled())
				{
					displayList.Add(charCam);
				}
			}
			
			int displayListCount = displayList.Count;
			
			if(displayListCount > 4)
				Debug.Log("WARNING TOO MANY CAMERAS IN Display List "+displayListCount);
			
			if(defaultCamera!=null)
			{
				if(displayListCount <= 0)
					defaultCamera.enabled = true;
				else
					defaultCamera.enabled = false;
			}
			
			int usedCameras = 0;
			foreach(fjAmazingFrogCamera cCam in displayList)
			{
				charCam = cCam;
				usedCameras++;
				charCam.SetCameraRect(usedCameras, displayListCount);
			}
		}
	}
	
	/// <summary>
	/// Frog-driven layout: does nothing while isUsingMovieCamera is set; with useSharedCamera shows
	/// the default camera and deactivates each tagged frog's camera; otherwise numbers frogs using
	/// a camera channel from 1 in cameraReference.
	/// </summary>
	virtual public void OldLateUpdate()
	{
		GameObject[] frogs = GameObject.FindGameObjectsWithTag("Player");
		int localFrogs = 0;
		GameObject f;
		fjFrogData frogData = null;
		List<fjFrogData> activeFrogData = new List<fjFrogData>();
		
		if(isUsingMovieCamera)
		{
			return; //do not update cameras
		}
		
		//if using shared camera, just shut off gameplay cameras and return, otherwise use gameplay cameras
		if(useSharedCamera)
		{
			defaultCamera.enabled = true;
			foreach(GameObject _f in frogs)
			{
				f = _f;
				frogData = f.GetComponent(typeof(fjFrogData)) as fjFrogData;
				
				if(frogData!=null) frogData.DeactivateCamera();
			}
		}
		else
		{
			int localFrogCount = 1;
			foreach(GameObject _f in frogs)
			{
				f = _f;
				frogData = f.GetComponent<fjFrogData>();
				
				if(frogData!=null && frogData.IsUsingCameraChannel())
				{
					frogData.cameraReference = localFrogCount;
					
					activeFrogData.Add(frogData);
					
					localFrogs+=1;
					localFrogCount+=1;
				}
			}
		
			if(defaultCamera!=null)
			{
				if(localFrogs <= 0)
					defaultCamera.enabled = true;
				else
					defaultCamera.enabled = false;
			}
			
			// Caps the split count passed to SetCameraRect at four, though every active frog with
			// its camera enabled still gets a rect.
			if(localFrogs > 4) localFrogs = 4;
			
			for(var j=0; j<activeFrogData.Count; j++)
			{
				frogData = activeFrogData[j];
				if(frogData!=null)
					if(frogData.cameraEnabled) frogData.SetCameraRect(localFrogs);
			}
		}
	}
	
}
