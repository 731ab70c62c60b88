/*
 * Plays clips chosen at random from inspector-assigned AudioSource arrays, varying the pitch each
 * time and sometimes the volume. It also spawns effect prefabs for strong impacts or farts. The
 * three impact methods share one volume curve and differ only in the prefab and the collision
 * strength that triggers it. handleGrowl reschedules itself with Invoke, so one call keeps a growl
 * playing every five to eleven seconds.
 */
using System;
using UnityEngine;

public class fjFrogSoundPlayer : MonoBehaviour {
	
	
	public AudioSource[] fartSounds;
	public AudioSource[] slipSounds;
	public AudioSource[] gruntSounds;
	
	public AudioSource[] impactSounds;
	
	public AudioSource[] footStepSounds;
	public AudioSource[] kickSounds;
	public GameObject  impactExplosion;
	public GameObject  impactSpaceExplosion;
	public GameObject  impactWall;
	
	public  GameObject  fartParticle;
	public  float  minFartPitch = 0.8f ;
	public  float  maxFartPitch = 1.5f ;
	
	public  virtual  void  Start (){
		// Resets this object to sit at its parent's origin.
		transform.localPosition = new Vector3 (0 , 0 , 0 );
	}
	
	/// <summary>
	/// v is clamped to 0..1 and scaled to at most 0.7 volume, with pitch between 0.8 and 1.0.
	/// </summary>
	public  virtual  void  handleKick ( float  v ){
		if (v > 1) v = 1 ;
		if (v < 0) v = 0 ;
		if (  kickSounds  == null)  return ;
		if ( kickSounds.Length  > 0) {
			int  r  = UnityEngine.Random.Range(0, kickSounds.Length) ;
			AudioSource  sn  = kickSounds[r];
			sn.volume = v * 0.7f ;
			sn.pitch = UnityEngine.Random.Range(0.8f, 1.0f) ;
			sn.Play ();
		}
	}
	
	/// <summary>
	/// Uses a default volume of 0.8.
	/// </summary>
	public  virtual  void  footStep (  ){
		footStep (0.8f) ;
	}
	
	public  virtual  void  footStep ( float  v ){
		if( footStepSounds == null ) return ;
		if (footStepSounds.Length > 0) {
			int  r  = UnityEngine.Random.Range(0, footStepSounds.Length) ;
			AudioSource  sn  = footStepSounds[r];
			sn.pitch = UnityEngine.Random.Range(0.8f, 1.1f) ;
			sn.volume = v;
			sn.Play ();
		}
	}
	
	public  virtual  void  handleGrowl (  ){
		playGrowl () ;
		// Integer arguments make Random.Range return a whole number from 5 to 11.
		float  delay  = UnityEngine.Random.Range(5, 12) ;
		Invoke("handleGrowl", delay);
	}
	
	public  virtual  void  makeImpactSound ( float  colMag , Vector3  pos , Quaternion  rot ){
		if( impactSounds == null || impactSounds.Length == 0 ) return ;
		int  s  = UnityEngine.Random.Range(0, impactSounds.Length) ;
		AudioSource  source  = impactSounds[s];
		if( !source ) return ;
		// Maps collision magnitude to volume: 5 or less is silent and 10 or more is full volume;
		// for example, 7.5 gives 2*2.5/10 = 0.5.
		float  v  = 2 * (colMag - 5) / 10 ;
		v = Mathf.Clamp(v, 0.0f, 1.0f) ;
		source.volume = v;
		source.pitch = UnityEngine.Random.Range(0.8f, 1.3f) ;
		source.Play ();
		// The explosion spawns only above 8, where the volume is already at least 0.6.
		if(  colMag > 8  ){
			GameObject  go  = Instantiate (impactExplosion , pos , rot) as GameObject;
		}
	}
	
	
	public  virtual  void  makeImpactSoundSpace ( float  colMag , Vector3  pos , Quaternion  rot ){
		if( impactSounds == null || impactSounds.Length == 0 ) return ;
		int  s  = UnityEngine.Random.Range(0, impactSounds.Length) ;
		AudioSource  source  = impactSounds[s];
		if( !source ) return ;
		float  v  = 2 * (colMag - 5) / 10 ;
		v = Mathf.Clamp(v, 0.0f, 1.0f) ;
		source.volume = v;
		source.pitch = UnityEngine.Random.Range(0.8f, 1.3f) ;
		source.Play ();
		// The threshold here is 3, so an effect can spawn alongside a silent sound, since the
		// volume stays 0 below 5.
		if(  colMag > 3  ){
			GameObject  go  = Instantiate (impactSpaceExplosion , pos , rot) as GameObject;
		}
	}
	
	public  virtual  void  MakeImpactWall ( float  colMag , Vector3  pos , Quaternion  rot ){
		if( impactSounds == null || impactSounds.Length == 0 ) return ;
		int  s  = UnityEngine.Random.Range(0, impactSounds.Length) ;
		AudioSource  source  = impactSounds[s];
		if( !source ) return ;
		float  v  = 2 * (colMag - 5) / 10 ;
		v = Mathf.Clamp(v, 0.0f, 1.0f) ;
		source.volume = v;
		source.pitch = UnityEngine.Random.Range(0.8f, 1.3f) ;
		source.Play ();
		if(  colMag > 3  ){
			GameObject  go  = Instantiate (impactWall , pos , rot) as GameObject;
		}
	}
	
	public  virtual  void  playimpact (  ){
		// Plays at whatever volume the chosen source last had, which the impact methods may have
		// set.
		if( impactSounds == null || impactSounds.Length == 0 ) return ;
		int  s  = UnityEngine.Random.Range(0, impactSounds.Length) ;
		AudioSource  sn  = impactSounds[s];
		sn.pitch = UnityEngine.Random.Range(0.8f, 1.5f) ;
		sn.Play ();
	}
	
	public  virtual  void  playGrowl (  ){
		if( gruntSounds == null ) return ;
		if (gruntSounds.Length > 0) {
			int  r  = UnityEngine.Random.Range(0, gruntSounds.Length) ;
			AudioSource  sn  = gruntSounds[r];
			sn.pitch = UnityEngine.Random.Range(0.8f, 1.3f) ;
			sn.Play ();
		}
	}
	
	public  virtual  void  playFart ( Transform  fartTransform ){
		if( fartSounds == null ) return ;
		if (fartSounds.Length > 0) {
			int  r  = UnityEngine.Random.Range(0, fartSounds.Length) ;
			AudioSource  sn  = fartSounds[r];
			sn.pitch = UnityEngine.Random.Range(minFartPitch, maxFartPitch) ;
			sn.Play ();
			// The particle needs both a prefab and a transform; the sound plays either way.
			if (fartParticle  && fartTransform){
				GameObject  go  = Instantiate (fartParticle , fartTransform.position , fartTransform.rotation) as GameObject;
			}
		}
	}
	

	public  virtual  void  playSlipUp (  ){
		if( slipSounds == null ) return ;
		if (slipSounds.Length > 0) {
			int  r  = UnityEngine.Random.Range(0, slipSounds.Length) ;
			AudioSource  sn  = slipSounds[r];
			sn.pitch = UnityEngine.Random.Range(0.8f, 1.5f) ;
			// Slip sounds always play at a fixed quarter volume.
			sn.volume = 0.25f;
			sn.Play ();
		}
	}
}
