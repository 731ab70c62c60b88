using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Frog eye collection.
/// </summary>
[System.Serializable]
public class FrogEyeCollection : MonoBehaviour 
{
	private float sensitivity;
	private Mesh mesh;
	private Vector2[] uvs;
	private float eyeSin;
	private Vector3[] positions;
	private bool acting;

	public bool useSkin;
	
	public	FrogEyeCollection() 
	{
		
		sensitivity=0.01f;
	
		useSkin=true;
	}
	
	/// <summary>
	/// Collects the eye data (generally run on the model that has correct base eye UVs - the full block of uvs, not set up by FrogEyeRenderer)
	/// </summary>
	public virtual void CollectEyeData()
	{
		Hashtable rawUVs=new Hashtable();
		

		
		// Twenty marker names; the first ten (A–C) are treated as the left eye and the last ten
		// (D–F) as the right, so the order here decides which eye a marker belongs to.
		var axis=new string[]{"A1","A2","B1","B2","B3","B4","C1","C2","C3","C4","D1","D2","E1","E2","E3","E4","F1","F2","F3","F4"};
		
		Vector3[] axisPositions=new Vector3[20];
		for (int i=0;i<axis.Length;i++)
		{
			var go=GetChildObjectOfName(axis[i]);
			if (go==null) continue;
			rawUVs[axis[i]]=go.transform.localPosition;
			axisPositions[i]=go.transform.localPosition;
		}
		
		
		mesh=((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh;
		uvs = mesh.uv;
	
		UVEye leftEye=new UVEye();
		UVEye rightEye=new UVEye();
		rightEye.isLeft=false;
		
		// For each vertex, every marker is tested; a vertex within sensitivity (0.01) of a
		// marker's local position records its index and UV under that marker name, and a later
		// match overwrites an earlier one.
		for (int i=0;i<mesh.vertices.Length;i++)
		{
			var vert=mesh.vertices[i];
			var markerName="";

			for (int j=0;j<axis.Length;j++)
			{
				markerName=axis[j];
				
				//left side has uv.x < .215, right side > .215
				var isLeft=false;
				// A vertex counts as left only when its u is below 0.21484375 and v is above 0;
				// left-eye markers are kept on the left side, right-eye markers on the right.
				if (uvs[i].x < .21484375f && uvs[i].y > 0) isLeft=true;
				
				// Marker positions are local to their parent while mesh vertices are in mesh
				// space, so matching only works when the two spaces line up.
				if (rawUVs.ContainsKey(markerName) && Vector3.Distance(vert,((Vector3)rawUVs[markerName]))<sensitivity)
				{

					if (isLeft==true && j<10)
						{
							leftEye.uvs[markerName]=(i);
							leftEye.baseLocs[markerName]=new Vector2(uvs[i].x,uvs[i].y);
							leftEye.isLeft=true;
						}
						else if (isLeft==false && j>=10)
						{
							rightEye.uvs[markerName]=(i);
							rightEye.baseLocs[markerName]=new Vector2(uvs[i].x,uvs[i].y);
							rightEye.isLeft=false;
						}
					


				}
				
				
				
				
			}
		}
		
		
		
				
		var combined=new Hashtable();
		combined["leftEye"]=leftEye.GenerateHash();
		combined["rightEye"]=rightEye.GenerateHash();
				
		var saveData=MiniJSON.jsonEncode(combined);

		Debug.Log("save file::"+saveData);
		
		var filePath="frogs/eyes/";
		var thisPath= Application.dataPath+"/Resources/"+filePath;
		
		var fileName="eyeTemplate";
		var absFile=thisPath+fileName+".txt";
		// An existing template is deleted before writing, so each run replaces the previous
		// eyeTemplate.txt.
		if (System.IO.File.Exists(absFile))
		{
			Debug.Log(absFile+" already exists.");
			if (fileName=="_template") return;
			System.IO.File.Delete(absFile);
		}

		
		var sr = System.IO.File.CreateText(absFile);
		
		sr.Write(saveData);
		
		sr.Close();
	

	}
	
	public virtual GameObject GetChildObjectOfName(string n)
	{
		
		Transform[] children=gameObject.GetComponentsInChildren<Transform>();
		foreach (var t in children) {
			if (t.gameObject.name==n) return t.gameObject;
		}
		
		Debug.Log("WARNING -> FrogEyeCollection ::THE GAME OBJECT "+n+" not found");
		return null;
	}

	
}
