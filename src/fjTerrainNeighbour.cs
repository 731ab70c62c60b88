/*
 * At Start, links this object's Terrain to the four assigned neighbour terrains so Unity can match
 * their edges; the ternaries turn missing or destroyed references into plain null.
 */
using UnityEngine;

[System.Serializable]
public class fjTerrainNeighbour : MonoBehaviour
{
	protected Terrain thisTerrain;
	public Terrain LeftT;
	public Terrain TopT;
	public Terrain RightT;
	public Terrain BottomT;
	
	public virtual void Start()
	{
		thisTerrain = GetComponent<Terrain>();
		if(thisTerrain!=null)
		{
	        thisTerrain.SetNeighbors(LeftT? LeftT : null, TopT? TopT : null, RightT? RightT : null, BottomT? BottomT :null);
		}
	}
}
