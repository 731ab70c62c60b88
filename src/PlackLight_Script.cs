/*
 * Flashes a light at random positions and plays a sound no more than once every 14 seconds. Start
 * runs forever and launches a new Thunder coroutine every frame. A Thunder run that finds the
 * current time past nextThunder turns the light on and moves the manipulator transform to a random
 * local position. It then waits, schedules the next flash and turns the light off.
 */
using System;
using System.Collections;
[Serializable]
public class PlackLight_Script : UnityEngine.MonoBehaviour
{
    public UnityEngine.Light thunderLight;
    public UnityEngine.Transform thunderManipulator;
    public UnityEngine.AudioSource thunderAudio;
    private float nextThunder;
    private float lastThunder;

    public IEnumerator Start()
    {
        lastThunder = UnityEngine.Time.time;
        while (true)
        {
            StartCoroutine_Auto(Thunder());
            yield return null;
        }
    }

    public IEnumerator Thunder()
    {
        if (!(UnityEngine.Time.time <= nextThunder))
        {
            thunderLight.enabled = true;
            UnityEngine.Vector3 position = thunderManipulator.localPosition;
            // Both arguments are ints, so the integer overload is used and each axis gets a whole
            // number from -18000 to 17999.
            position.x = UnityEngine.Random.Range(-18000, 18000);
            thunderManipulator.localPosition = position;
            position = thunderManipulator.localPosition;
            position.y = UnityEngine.Random.Range(-18000, 18000);
            thunderManipulator.localPosition = position;
            position = thunderManipulator.localPosition;
            position.z = UnityEngine.Random.Range(-18000, 18000);
            thunderManipulator.localPosition = position;
            yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(0.10f, 1));
            nextThunder = UnityEngine.Time.time + UnityEngine.Random.Range(0.001f, 2f);
            thunderLight.enabled = false;
            // lastThunder is first set in Start, so the first sound plays no earlier than 14
            // seconds after Start.
            if (!(UnityEngine.Time.time - lastThunder <= 14))
            {
                thunderAudio.Play();
                lastThunder = UnityEngine.Time.time;
            }
        }
    }

    public virtual void Main()
    {
    }

}
