using UnityEngine;
[System.Serializable]
public class fjDeathTrigger : MonoBehaviour
{
	//if a frog player collides with this he will die
	public virtual void OnTriggerEnter(Collider other)
	{
		if(fjScan.IsFrog(other.gameObject))
		  {
			fjFrogData fd = fjScan.GetFrogData(other.gameObject);
			// The kill check stops repeated vaporizing and sound while the same frog stays in the
			// zone.
			if(fd.HasBeenKilled()==false)
			  {
				StartCoroutine( fd.Vaperize());
				AudioSource aud = gameObject.GetComponent<AudioSource>();
				if (aud != null)aud.Play();
			  }
			
			
		  }
	}
	
	public virtual void Main()
	{
	}
}
