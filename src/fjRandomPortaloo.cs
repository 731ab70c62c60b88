/*
 * Runs a timed sequence for a frog placed in a stall: the door is disabled, the frog's
 * ProceduralMaterial switches to the next outfit, sounds and a scrolling mist play, and the frog
 * is then launched out. ActivatePlayerControl is a coroutine that reads "frog" and "placement"
 * from its Hashtable and drives each step with waits. It calls RandomMaterial, which advances
 * nextCostume and sets the Special_outfit enum by matching option labels against costumes.
 * ReleaseGas runs alongside as its own coroutine. DeactivatePlayerControl releases the hold and
 * re-enables the door directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class fjRandomPortaloo : MonoBehaviour{
	
	
	protected bool isControlled = false;
	
	public fjAutoDoorTrigger autoDoor;
    public AudioSource[] fartSounds;
    public AudioSource plopSound;
    
    public Renderer fartMist;
    /// <summary>
    /// Names compared against the option labels of the Special_outfit input.
    /// </summary>
    public string[] costumes;
    public Transform shotLocation;
    
    /// <summary>
    /// Index into costumes; RandomMaterial advances it before each use.
    /// </summary>
    protected int nextCostume;
    
	public virtual void Start(){
        // The integer Random.Range excludes the upper bound, so this starts at 0 to Length-1.
        nextCostume = Random.Range(0, costumes.Length);
    }
    
    public virtual IEnumerator ActivatePlayerControl(Hashtable _data){
        Debug.Log("close the door after a couple of seconds");
        
   		fjFrogData frog = _data["frog"] as fjFrogData;
        fjFrogPlacement placement = _data["placement"] as fjFrogPlacement;
        
        
        
		isControlled = true;
		int playerNum = frog.playerNum;
        
        //disable door
        autoDoor.SetEnabled(false);
        
        // Timeline: 2 s, then plop and costume change; 1 s, then a sound and the mist; 2 s, then
        // the door re-enabled; 1 s, then the launch, about 6 s in all.
        yield return new WaitForSeconds(2.0f);
        
        //randomly change costume
        // random material settings
        
        plopSound.Play();
        
        ProceduralMaterial pm = frog.frogMaterial as ProceduralMaterial;
        
        RandomMaterial(pm);
        
        
        yield return new WaitForSeconds(1.0f);
        
        // The exclusive upper bound keeps the index valid for any non-empty sound array.
        int index = Random.Range( 0, fartSounds.Length );
        fartSounds[index].Play();
        
        // Runs concurrently; the roughly one-second mist finishes during the following 2 s wait.
        StartCoroutine(ReleaseGas());
        
        yield return new WaitForSeconds(2.0f);
        
        
        autoDoor.SetEnabled(true);
        yield return new WaitForSeconds(1.0f);
        //launch out of the shot location
        StartCoroutine(placement.ReleaseHold());

        // After the hold is released and collision is delayed, each throw rigidbody gets a
        // decreasing push along shotLocation.forward.
        List<Rigidbody> rigs = frog.GetRagdoll().GetRigidbodysForThrow();
        
        frog.GetRagdoll().DelayCollision();
        
        foreach(Rigidbody rig in rigs){
            fjPhysicsToolBox.GetInstance().StartAddingForceDecreasing(rig, 150, 0.3f,  shotLocation.forward);
        }

		
	}
    
    public virtual IEnumerator ReleaseGas(){

       // The vertical texture offset falls from 1 toward 0 by deltaTime each frame, about one
       // second in total, and is then reset to 1.
       var scrolled = 1.0f;

       
       while(scrolled > 0){
           fartMist.material.mainTextureOffset = new Vector2(fartMist.material.mainTextureOffset.x, scrolled);
       
           scrolled-= Time.deltaTime;
           yield return null;
       }
       
       fartMist.material.mainTextureOffset = new Vector2(fartMist.material.mainTextureOffset.x, 1);
       
   }

    public virtual void RandomMaterial(ProceduralMaterial _substance)
    {
        
        // Advance, then wrap: with 3 costumes, 2 becomes 3, then 0.
        nextCostume ++;
        
        if(nextCostume >= costumes.Length)nextCostume = 0;
        
        ProceduralMaterial substance = _substance;
        
        if ( substance != null )
        {
            ProceduralPropertyDescription[] properties = substance.GetProceduralPropertyDescriptions();
     
            for ( int i = 0; i < properties.Length; i++ )
            {
                ProceduralPropertyDescription anInput = properties[i];
                 if(anInput.name == "Special_outfit"){
                     int value = substance.GetProceduralEnum(anInput.name);
                     //cycle through values
                     
                     int j = 0;
                     string[] strings = anInput.enumOptions;
                    // Stays at 0 if no label matches, which selects the first option; if several
                    // labels match, the last one wins.
                    int newValue = 0;
                     foreach(string option in strings){
                         Debug.Log(option);
                         if(option == costumes[nextCostume]){
                            newValue = j;
                         }
                        j ++;
                     }
                        
                     // Only the Special_outfit input is changed; every other input keeps its
                     // value.
                     substance.SetProceduralEnum(anInput.name, newValue);
                     substance.RebuildTextures();
                        
                 }
            }
            
        }
    }
    
    

    public virtual void DeactivatePlayerControl(Hashtable _data)
    {
        fjFrogData frog = _data["frog"] as fjFrogData;
        fjFrogPlacement placement = _data["placement"] as fjFrogPlacement;
        
        
		//frog is exiting
		StartCoroutine(placement.ReleaseHold());

        isControlled = false;
        
        
        autoDoor.SetEnabled(true);
    }

	public virtual void Main(){}
}
