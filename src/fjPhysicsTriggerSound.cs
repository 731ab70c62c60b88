/*
 * Plays this object's AudioSource on the first trigger entry only; later entries are ignored, even
 * when there is no source.
 */
using System;

[Serializable]
public class fjPhysicsTriggerSound : UnityEngine.MonoBehaviour
{
	private bool hasPlayedAudio = false;

	public virtual void OnTriggerEnter()
	{
		if (!hasPlayedAudio)
		{
			UnityEngine.AudioSource tRAudio = gameObject.GetComponent<UnityEngine.AudioSource>();
			if (tRAudio)
			{
				tRAudio.Play();
			}
			hasPlayedAudio = true;
		}
	}

	public virtual void Main()
	{
	}
}
