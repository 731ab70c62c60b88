/*
 * Plays random squish and fart clips on two audio sources with randomized pitch, each kind
 * throttled to once per half second and silent until soundReady is set.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FrogSoundPlayer : MonoBehaviour {


	public AudioClip[] farts;
	public AudioClip[] squish;

	public AudioSource fartAudio;
	public AudioSource squishAudio;
		
    public float lastFart=0;
	public float lastSquish=0;

    public bool soundReady=false;


	
    public FrogSoundPlayer () {
		
    }

    public void PlaySquish (float mag) {
		if(!soundReady)return;
		
		
        // lastSquish and lastFart start at 0, so no sound plays before Time.time reaches 0.5.
        if (!(((Time.time - lastSquish) >= 0.5f))) {
            return;
        }
		
		AudioClip clip=squish[UnityEngine.Random.Range(0, squish.Length)];
		
		// Volume grows with mag and is capped at 1: mag 10 gives 0.5, mag 30 gives 1.
		float v=mag/20.0f;
		
		
		float volume=(v<=1)? v:1;
		squishAudio.pitch=UnityEngine.Random.Range(0.8f,1.4f);
		squishAudio.volume=volume;
		squishAudio.PlayOneShot(clip);
		
		lastSquish=Time.time;
    }


    public void PlayFart () {
		if(!soundReady)return;
		
        if (!(((Time.time - lastFart) >= 0.5f))) {
            return;
        }

		AudioClip clip=farts[UnityEngine.Random.Range(0, farts.Length)];
		fartAudio.pitch=UnityEngine.Random.Range(0.8f,1.4f);
		fartAudio.PlayOneShot(clip);
		lastFart=Time.time;
		
    }
    public void Main () { }
}
