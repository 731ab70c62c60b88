/*
 * Runs a collection objective: counts the objects named dropName and tagged Special that enter
 * this trigger, and finishes once all of them are inside and have settled. Start hides and
 * reparents the reveal objects, clears the text displays and gathers the tagged objects into tvs.
 * Trigger enter and exit keep tvsCollected and the skipFull flag in step. Update wakes the objects
 * and advances the timer while physics is not frozen, and on every 20th frame calls CheckTVs and
 * DisplayTime. Once CheckTVs sets objectiveComplete, the signs switch, the final time is shown,
 * the reveal objects appear and each handler returns early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using UnityEngine;
[System.Serializable]
public class fjSkipTriggerSensor : MonoBehaviour
{
    public fjSkipTriggerSensor() => dropName = "tv_Pickup";
    private List<GameObject> tvs;
    private int tvsCollected;
    private int totalTvs;
    private bool skipFull;
    private bool objectiveComplete;
    public Renderer signA;
    public Renderer signB;
    public Renderer signC;
    public TextDisplay endTitle;
    public TextDisplay endDisplay;
    public TextDisplay inGameDisplay;
    public TextDisplay inGameAmount;
    public string dropName;
    public GameObject[] revealObject;
    
    protected float startTime;
    
    protected float timeTaken;
    
    public virtual IEnumerator Start()
    {
        this.timeTaken = 0;
        int i = 0;
        GameObject[] reveals = this.revealObject;
        int revealCount = ((reveals != null) ? reveals.Length : 0);
        // Each reveal object is moved under this object's grandparent and then hidden; the
        // deactivation sits in the loop's increment, so it runs after the reparent.
        for (; i < revealCount; reveals[i].SetActive(false), i++) reveals[i].transform.parent = this.transform.parent.parent;
        this.endTitle.DrawText(string.Empty);
        this.inGameAmount.DrawText(string.Empty);
        this.endDisplay.DrawText(string.Empty);
        this.inGameDisplay.DrawText(string.Empty);
        this.signA.enabled = false;
        this.signB.enabled = false;
        this.signC.enabled = false;
        // Among drop names, only tv_PRE turns signA on at start.
        if (this.dropName == "tv_PRE") this.signA.enabled = true;

        
        this.tvs = new List<GameObject>();
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Special");
        int j = 0;
        int goCount = ((gos != null) ? gos.Length : 0);
        // Names must match exactly; totalTvs is fixed from this one scan.
        for (; j < goCount; j++) if (gos[j].name == this.dropName) this.tvs.Add(gos[j]);

        
        this.totalTvs = this.tvs.Count;
        this.inGameAmount.DrawText(this.tvsCollected + " / " + this.totalTvs);
        yield return new WaitForEndOfFrame();
    }
    
    
    public virtual void OnTriggerEnter(Collider c)
    {
        if (this.objectiveComplete) return;
        if (c.gameObject.tag == "Special" && c.gameObject.name == this.dropName)
        {
            // A body that is asleep when it enters is not counted.
            if (c.rigidbody.IsSleeping())
                return;
            
            this.tvsCollected++;
            this.inGameAmount.DrawText(this.tvsCollected + " / " + this.totalTvs);
            // skipFull becomes true once the count reaches the number found at start, e.g. 3 of 3.
            if (this.tvsCollected >= this.tvs.Count) this.skipFull = true;
        }
        
    }
    
    
    public virtual void OnTriggerExit(Collider c)
    {
        if (this.objectiveComplete) return;
        if (c.gameObject.tag == "Special" && c.gameObject.name == this.dropName)
        {
            this.tvsCollected--;
            // Floors the count at zero, so extra exits cannot push it negative.
            this.tvsCollected = this.tvsCollected >= 0 ? this.tvsCollected : 0;
            this.inGameAmount.DrawText(this.tvsCollected + " / " + this.totalTvs);
            // Any exit clears the full flag until enough objects enter again.
            this.skipFull = false;
        }
        
    }
    
    public virtual void StartUpdatingTime()
    {
    }
    
    public virtual void DisplayTime()
    {
        float a = timeTaken;
        // For example, 3725.4 seconds gives h 1, m 2 and s 5, shown as 1:02:05; hours are not
        // zero-padded.
        int h = (int)(a / 3600);
        int m = (int)(a % 3600 / 60);
        int s = (int)(a % 3600 % 60);
        string hours = h.ToString();
        string minutes = m.ToString();
        if (m < 10) minutes = "0" + minutes;
        string seconds = s.ToString();
        if (s < 10) seconds = "0" + seconds;
        if (objectiveComplete)
        {
            this.endDisplay.DrawText(hours + ":" + minutes + ":" + seconds);
            this.inGameDisplay.DrawText(string.Empty);
            this.inGameAmount.DrawText(string.Empty);
        }
        
        else
        {
            this.inGameDisplay.DrawText(hours + ":" + minutes + ":" + seconds);
        }
        
    }
    
    
    public virtual void Update()
    {
        if (objectiveComplete) return;
        GameObject tv;
        // Each tracked object with a rigidbody is woken every frame, so the sleep test in
        // OnTriggerEnter only sees bodies that fell asleep since the last Update.
        IEnumerator tvEnumerator = UnityRuntimeServices.GetEnumerator(this.tvs);
        while (tvEnumerator.MoveNext())
        {
            tv = (GameObject)tvEnumerator.Current;
            if ((tv.rigidbody != null && tv.rigidbody.IsSleeping()))
            {
                tv.rigidbody.WakeUp();
            }
            
        }
        
        // The timer pauses while physics is frozen; the check and display run only on frames whose
        // count is a multiple of 20.
        if (!(BodyMovementManager.GetInstance().physicsFrozen))
        {
            timeTaken += Time.deltaTime;
            if ((Time.frameCount % 20 == 0))
            {
                CheckTVs();
                DisplayTime();
            }
            
        }
        
        
    }
    
    public virtual void CheckTVs()
    {
        if(objectiveComplete) return;
        int settled;
        if (this.skipFull)
        {
            settled = 0;
            foreach (GameObject tv in this.tvs)
            {
                // An object counts as settled when its speed is below 0.2. Every object in tvs
                // must be settled, not only those inside the trigger.
                if (!(tv.rigidbody.velocity.magnitude >= 0.2f)) settled++;
            }
            
            if (settled >= this.tvs.Count)
            {
                this.endTitle.DrawText("Time Taken");
                this.signA.enabled = false;
                this.signB.enabled = false;
                this.signC.enabled = true;
                this.objectiveComplete = true;
                // DisplayTime runs after objectiveComplete is set, so the time goes to endDisplay
                // and the in-game texts are cleared.
                this.DisplayTime();
                this.inGameDisplay.DrawText(string.Empty);
                int i = 0;
                GameObject[] reveals = revealObject;
                int revealCount = ((reveals != null) ? reveals.Length : 0);
                for (; i < revealCount; i++)
                {
                    reveals[i].SetActive(true);
                    if (reveals[i].rigidbody != null)
                        reveals[i].rigidbody.WakeUp();
                    
                }
                
                
            }
            
            
            
        }
        
    }
    
    public virtual void Main()
    {
    }
}
