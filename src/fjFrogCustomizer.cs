/*
 * On Start, fills in frog data if none was assigned, applies its material, picks a body mesh and
 * layer, and scales head and body from the frog's scales.
 */
using System;
using UnityEngine;

[Serializable]
public class fjFrogCustomizer : MonoBehaviour
{
	public fjFrogData frogData;
	public Mesh[] meshes;
	public Material pixelFrogMaterial;
	public SkinnedMeshRenderer frogRenderer;
	public LayerMask Avatar;
	public LayerMask pixelLayer;
	public Transform head;
	public Transform body;
	
	public fjFrogCustomizer()
	{
	}
	
	public virtual void Start()
	{
		if (frogData == null)
		{
			frogData =  
			fjFrogData.ScanUpwardForFrogData(transform);
		}
		if (frogData.frogMaterial != null)
		{
			frogRenderer.material = frogData.frogMaterial;
		}
		int meshIndex = 0;
		int playerNum = 0;
		// NPCs and pixel frogs get a random mesh from 4 to 7; players use playerNum - 1, so player
		// 1 gets mesh 0.
		if (frogData.isNPC)
		{
			meshIndex = UnityEngine.Random.Range(0, 4);
			meshIndex += 4;
		}
		else if (frogData.pixelFrog)
		{
			meshIndex = UnityEngine.Random.Range(0, 4);
			meshIndex += 4;
		}
		else
		{
			meshIndex = frogData.playerNum - 1;
			playerNum = meshIndex;
		}
		// Clamps the index into the array: -1 becomes 0, and 9 with eight meshes becomes 7.
		meshIndex = ((meshIndex >= 0) ? ((meshIndex < meshes.Length) ? meshIndex : (meshes.Length - 1)) : 0);
		frogRenderer.sharedMesh = meshes[meshIndex];
		if (frogData.pixelFrog)
		{
			frogRenderer.gameObject.layer = LayerMask.NameToLayer("PixelWorld");
		}
		FrogScales frogScales = frogData.scales;
		// The random NPC head scale is written into the scales object that frogData holds, so
		// frogData keeps it.
		if (frogData.isNPC)
		{
			frogScales.headScale = 
				UnityEngine.Random.Range(0.9f, 1.3f);
		}
		// A scale of exactly 1 leaves the transform's existing scale untouched.
		if (frogScales.headScale != 1)
		{
			head.localScale = new Vector3(frogScales.headScale, frogScales.headScale, frogScales.headScale);
		}
		if (frogScales.bodyScale != 1)
		{
			body.localScale = new Vector3(frogScales.bodyScale, frogScales.bodyScale, frogScales.bodyScale);
		}
	}
	
	public virtual void Main()
	{
	}
}
