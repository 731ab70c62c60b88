/*
 * Holds game-wide lookups and settings on a lazily created singleton component. GetInstance finds
 * or builds the holder object. The camera and animation-controller getters find scene objects by
 * name on first use and cache them. Sound flags live in PlayerPrefs, and the time values are plain
 * stored numbers that callers read and write.
 */
using UnityEngine;

[System.Serializable]
public class Definitions : MonoBehaviour
{
	[System.NonSerialized]
	public static Definitions instance;
	private GameObject interfaceCamera;
	private GameObject mainCamera;
	private GameObject animationController;
	private string titleScreen = "FirstScreenMainGame";
	private float timeFactor = 1f;
	private float updateDelta = 1f;
	private float fixedDelta = 1f;

	/// <summary>
	/// Searches for the holder by name before creating one, so an instance already in the scene is
	/// reused; a component is added only when the found or new object lacks one.
	/// </summary>
	public static Definitions GetInstance()
	{
		if (!instance)
		{
			GameObject DefinitionObject = GameObject.Find("_DefinitionsGameObject");
			if (DefinitionObject == null)
			{
				DefinitionObject = new GameObject("_DefinitionsGameObject");
			}
			instance = (Definitions) DefinitionObject.GetComponent(typeof(Definitions));
			if (!instance)
			{
				instance = (Definitions) DefinitionObject.AddComponent(typeof(Definitions));
			}
		}
		return instance;
	}

	public virtual GameObject InterfaceCamera()
	{
		// Unity's bool test is also false for a destroyed object, so a camera destroyed with an
		// old scene is looked up again.
		if (!interfaceCamera)
		{
			interfaceCamera = GameObject.Find("_InterfaceCamera");
			if (interfaceCamera == null)
			{
				interfaceCamera = GameObject.Find("InterfaceCamera");
			}
		}
		return interfaceCamera;
	}

	public virtual GameObject MainCamera()
	{
		// Names are tried in order; if none matches, null is returned and the search repeats on
		// the next call.
		if (!mainCamera)
		{
			mainCamera = GameObject.Find("_MainCamera");
			if (mainCamera == null)
			{
				mainCamera = GameObject.Find("MainCamera");
				if (mainCamera == null)
				{
					mainCamera = GameObject.Find("Main Camera");
				}
			}
		}
		return mainCamera;
	}

	public virtual GameObject GetAnimationController()
	{
		if (!animationController)
		{
			animationController = GameObject.Find("FrogAnimationControllder");
			if (!animationController)
			{
				animationController = (GameObject) Object.Instantiate(Resources.Load("frogs/animation/FrogAnimationControllder"));
			}
		}
		return animationController;
	}

	public virtual void SetSound(bool soundOn)
	{
		PlayerPrefs.SetInt("UseSoundToggle", !soundOn ? 0 : 1);
	}

	public virtual bool GetSound()
	{
		// A missing key reads as 1, so sound and music default to on.
		return PlayerPrefs.GetInt("UseSoundToggle", 1) == 1;
	}

	public virtual bool GetMusic()
	{
		return PlayerPrefs.GetInt("UseMusicToggle", 1) == 1;
	}

	public virtual bool IsTitleScreen()
	{
		return Application.loadedLevelName == titleScreen;
	}

	public virtual float GetTimeFactor()
	{
		return timeFactor;
	}

	public virtual void SetTimeFactor(float val)
	{
		timeFactor = val;
	}

	public virtual float GetUpdateDelta()
	{
		return updateDelta;
	}

	public virtual void SetUpdateDelta(float val)
	{
		updateDelta = val;
	}

	public virtual float GetFixedDelta()
	{
		return fixedDelta;
	}

	public virtual void SetFixedDelta(float val)
	{
		fixedDelta = val;
	}
}
