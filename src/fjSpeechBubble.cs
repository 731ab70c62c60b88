/*
 * Shows a speech bubble with two dialogue lines and a button label that follows a tracked
 * transform until its display time runs out. displayMessage picks a random line set for a profile,
 * then the UpdateMessage coroutine redraws the bubble and starts StartTrackingTransform, which
 * moves it each frame and hides it once the time since startTrackTime exceeds dropTime.
 * setTrackTransfrom must be called before a message is shown.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class fjSpeechBubble : MonoBehaviour
{
	public fjSpeechRenderer speechRenderer;
	public fjSpeechDrawer speechDrawer;
	public TextDisplay dialogue1;
	public TextDisplay dialogue2;
	public TextDisplay ouyaButton;
	public Renderer smallRenderer;
	public Renderer largeRenderer;
	public bool onDisplay;
	public Transform speachHolder;
	protected Camera interfaceCamera;
	protected Camera trackCamera;
	protected Transform trackTransfrom;
	protected bool isTracking;
	protected float startTrackTime;
	[NonSerialized]
	private static fjSpeechBubble instance;
	protected bool hasSignal;
	protected float lostSignalTimeStamp;
	protected float lastProfileChangeTime;
	protected string currentProfile;
	protected bool inited;
	protected float timePassed;
	protected bool isHiding;
	protected float dropTime;
	protected bool hasData;
	private Hashtable config;
	private Hashtable speechProfiles;
	protected bool speachInUse;
	protected bool following;
	protected bool breakFlow;
	
	public fjSpeechBubble()
	{
		currentProfile = "none";
	}
	
	/// <summary>
	/// Caches the first fjSpeechBubble found in the scene on first call.
	/// </summary>
	public static fjSpeechBubble GetInstance()
	{
		if (instance == null)
		{
			instance = (fjSpeechBubble) 
				FindObjectOfType(typeof(fjSpeechBubble));
		}
		return instance;
	}
	
	/// <summary>
	/// Clones this bubble's game object at the same position and rotation and returns the copy's
	/// component.
	/// </summary>
	public virtual fjSpeechBubble GenerateSpeachBubble()
	{
		GameObject bubbleCopy = (GameObject) 
			Instantiate(gameObject, transform.position, transform.rotation);
		return (fjSpeechBubble) bubbleCopy.GetComponent(typeof(fjSpeechBubble));
	}
	
	/// <summary>
	/// Parses the _data/gamedialogue resource once and returns its dialogue table, keyed by profile
	/// name.
	/// </summary>
	public virtual Hashtable GetProfile()
	{
		if (!hasData)
		{
			string filePath = "_data/gamedialogue";
			TextAsset fileData = 
				(TextAsset) Resources.Load(filePath);
			string jsonString = fileData.text;
			config = 
				(Hashtable) MiniJSON.jsonDecode(jsonString);
			speechProfiles = (config["dialogue"] as Hashtable);
			hasData = true;
		}
		return speechProfiles;
	}
	
	public virtual void displayMessage(string profile)
	{
		// Repeating the current profile within 5 seconds only restarts the display timer, keeping
		// the shown text up longer.
		if (currentProfile == profile && (Time.time - lastProfileChangeTime < 5f))
		{
			startTrackTime = Time.time;
			timePassed = 0;
		}
		else
		{
			// Profiles come from the singleton's cache, so the JSON is parsed once across bubbles.
			if (!hasData)
			{
				speechProfiles = GetInstance().GetProfile();
				hasData = true;
			}
			if (speechProfiles.ContainsKey(profile))
			{
				ArrayList specificProfiles = (speechProfiles[profile] as ArrayList);
				int randomIndex = UnityEngine.Random.Range(0, specificProfiles.Count);
				ArrayList entry = (specificProfiles[randomIndex] as ArrayList);
				// Each entry is [first line, second line, button label, drop time in seconds];
				// entries of any other length are ignored.
				if (entry.Count == 4)
				{
					// A different profile arriving under 1 second after the last change is dropped
					// unless its drop time is at least 0.5.
					if (currentProfile != profile && (Time.time - lastProfileChangeTime < 1f) && !(UnityBuiltins.parseFloat(entry[3] as string) >= 0.5f))
					{
						return;
					}
					currentProfile = profile;
					lastProfileChangeTime = Time.time;
					StartCoroutine(UpdateMessage(entry[0] as string, entry[1] as string, entry[2] as string, UnityBuiltins.parseFloat(entry[3] as string)));
				}
			}
		}
	}
	
	public virtual void setTrackCamera(Camera cam)
	{
		trackCamera = cam;
	}
	
	public virtual void setTrackTransfrom(Transform trans)
	{
		trackTransfrom = trans;
	}
	
	public virtual void Start()
	{
		initBubble();
	}
	
	/// <summary>
	/// Runs once; needs an object tagged InterfaceCamera and turns off occlusion culling on it and
	/// its child cameras.
	/// </summary>
	public virtual void initBubble()
	{
		if (inited)
		{
			return;
		}
		if (speechRenderer == null)
		{
			speechRenderer = 
				gameObject.GetComponentInChildren<fjSpeechRenderer>();
		}
		lastProfileChangeTime = Time.time;
		GameObject interfaceCameraObj = 
			GameObject.FindWithTag("InterfaceCamera");
		interfaceCamera = interfaceCameraObj.camera;
		interfaceCamera.useOcclusionCulling = false;
		Camera[] cameras = 
			interfaceCameraObj.GetComponentsInChildren<Camera>();
		foreach (Camera c in cameras)
		{
			c.useOcclusionCulling = false;
		}
		Debug.Log(interfaceCameraObj.name);
		hideMe();
		inited = true;
	}
	
	public virtual void hideMe()
	{
		GameObject target = speachHolder.gameObject;
		// Stops iTween animations on the holder and its children before blanking everything.
		iTween.Stop(target, true);
		smallRenderer.enabled = false;
		largeRenderer.enabled = false;
		dialogue1.DrawText(string.Empty);
		dialogue2.DrawText(string.Empty);
		ouyaButton.DrawText(string.Empty);
		onDisplay = false;
	}
	
	/// <summary>
	/// Two-line form with the default 0.4 second display time.
	/// </summary>
	public virtual void UpdateMessage(string _dialogue1, string _dialogue2)
	{
		StartCoroutine(UpdateMessage(_dialogue1, _dialogue2, string.Empty, 0.4f));
	}
	
	public virtual IEnumerator UpdateMessage(string _dialogue1, string _dialogue2, string helpButton, float _dropTime)
	{
		// Clearing isTracking makes a tracking loop from an earlier message exit when it next
		// resumes.
		while (isTracking)
		{
			isTracking = false;
			following = false;
		}
		yield return new WaitForEndOfFrame();
		if (isHiding)
		{
			isHiding = false;
		}
		hideMe();
		// An empty first line uses the small bubble, otherwise the large one.
		if (_dialogue1 == string.Empty)
		{
			smallRenderer.enabled = true;
		}
		else
		{
			largeRenderer.enabled = true;
		}
		dialogue1.DrawText(_dialogue1);
		dialogue2.DrawText(_dialogue2);
		ouyaButton.DrawText(helpButton);
		startTrackTime = Time.time;
		timePassed = 0;
		breakFlow = false;
		dropTime = _dropTime;
		StartCoroutine_Auto(StartTrackingTransform());
	}
	
	public virtual void Update()
	{
		timePassed = Time.time - startTrackTime;
	}
	
	public virtual void OnDisable()
	{
		isTracking = false;
	}
	
	public virtual IEnumerator StartTrackingTransform()
	{
		isTracking = true;
		following = true;
		float passed = 0;
		speechRenderer.StartRendering();
		while (isTracking)
		{
			transform.position = trackTransfrom.position;
			yield return new WaitForEndOfFrame();
			// With dropTime 0.4, the bubble hides at the first frame end more than 0.4 seconds
			// after startTrackTime.
			if (!(timePassed <= dropTime))
			{
				isHiding = true;
				hideMe();
				isTracking = false;
			}
		}
	}
	
	/// <summary>
	/// One-line form: the text goes in the second line with an empty first, so the small bubble
	/// shows.
	/// </summary>
	public virtual void UpdateMessage(string _dialogue1)
	{
		StartCoroutine(UpdateMessage(string.Empty, _dialogue1, string.Empty, 0.4f));
	}
	
	public virtual void Main()
	{
	}
}
