using UnityEngine;

/// <summary>
/// Shows the average frame rate over each interval in a GUIText on the same object.
/// </summary>
[System.Serializable]
public class framespersecond : MonoBehaviour {

	public float updateInterval=0.5f;
	
	private float accum=0;
	private int frames=0;
	private float timeleft;

    public void Start () {
        if (!GetComponent(typeof(GUIText))) {
            print("FramesPerSecond needs a GUIText component!");
			enabled = false;
        } else timeleft = updateInterval;
    }

    public void Update () {
        // A paused frame (time scale 0) has no frame time to average.
        if (Time.deltaTime <= 0.0f) return;
        timeleft -= Time.deltaTime;
        // Averaging rates per frame: 30 frames at 0.0167 s each with timeScale 1 gives 60.00.
        accum += Time.timeScale / Time.deltaTime;
        frames=frames+1;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0f) {
            // display two fractional digits (f2 format)
            ((GUIText) GetComponent(typeof(GUIText))).text = (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
    public void Main() { }
    
}
