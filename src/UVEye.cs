/*
 * Holds one eye's marker data and moves those markers in a UV array. uvs maps each marker name to
 * a vertex index and baseLocs maps it to that vertex's base UV; GenerateHash and GenerateFromHash
 * convert both to and from JSON-friendly tables. blinkLeft and blinkRight pull lid markers toward
 * the A or D anchor markers, and lookAround offsets two pupil markers. Each writes positions
 * computed from baseLocs into the passed array and returns that same array.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class UVEye {

	public Hashtable uvs;
	public Hashtable baseLocs;
	public bool isLeft;
	public UVEye(){
		uvs=new Hashtable();
		baseLocs=new Hashtable();
		isLeft=true;
	}
	
	public virtual Hashtable GenerateHash()
	{
		var hash=new Hashtable();
		hash["uvs"]=uvs;
		
		var LocHash=new Hashtable();
		foreach (DictionaryEntry entry in baseLocs)
		{
			var xy=new ArrayList();
			// Vector2 is stored as an [x, y] list so the JSON encoder can write it.
			var vec=(Vector2)entry.Value;
			xy.Add(vec.x);
			xy.Add(vec.y);
		
			LocHash[entry.Key]=xy;
		}
		hash["baseLocs"]=LocHash;
		hash["isLeft"]=isLeft;
		return hash;
	}
	
	public virtual void GenerateFromHash(Hashtable hash)
	{
		uvs=hash["uvs"] as Hashtable;
		var locs=hash["baseLocs"] as Hashtable;
		foreach (DictionaryEntry entry in locs)
		{
			Vector2 loc=default(Vector2);
			var xy=entry.Value as ArrayList;
			// Convert.ToSingle here and Convert.ToInt32 later accept whatever numeric type the
			// decoder produced.
			loc.x=Convert.ToSingle(xy[0]);
			loc.y=Convert.ToSingle(xy[1]);
			baseLocs[entry.Key]=loc;
		}
		
		isLeft=Convert.ToBoolean(hash["isLeft"]);
	}
	
	public virtual UVEye Clone()
	{
		UVEye ret=new UVEye();
		// Clones get their own tables, so replacing entries in a clone leaves the template's
		// tables unchanged.
		ret.baseLocs=(Hashtable)baseLocs.Clone();
		ret.uvs=(Hashtable)uvs.Clone();
		ret.isLeft=this.isLeft;
		return ret;
	}
	
	
	public virtual void setOpen()
	{
		
		
		
		
	}
	
	public virtual Vector2[] lookAround (Vector2[] uvlist,float t,float up)
	{
		if (baseLocs==null) return uvlist;

		
		if (t > 1) t=1;
		else if (t < -1) t=-1;
		
		if (up > 1) up=1;
		else if (up < -1) up=-1;
				
		string[] indices=new string[2];
		
		if (isLeft)
		{
			indices[0]="B2";
			indices[1]="B3";	
		}
		else
		{
			indices[0]="E2";
			indices[1]="E3";
			
			// The right eye's horizontal offset is mirrored. Each unit of t or up moves a marker
			// 0.03 UV; t = 0.5 on the left eye moves B2 and B3 by +0.015 in u.
			t=-t;
			
		}
		
	
		for (int i=0;i<2;i++)
		{
			int uvIndex=Convert.ToInt32(uvs[indices[i]]);
			Vector2 pos=(Vector2)baseLocs[(indices[i])];
			
			uvlist[uvIndex]=pos+new Vector2(t*.03f,up*.03f);
		}
		
		
		return uvlist;
	}
	
	public virtual Vector2[] blinkLeft (Vector2[] uvlist,float t)
	{
		
		if (baseLocs==null) return uvlist;
		
		// Without both anchors the array is returned untouched.
		if (!baseLocs.ContainsKey("A1") || !baseLocs.ContainsKey("A2") ) return uvlist;
		
		if (t > 1) t=1;
		else if (t < 0) t=0;

		
		string[] leftIndices=new string[]{"B1","B2","C1","C2"};
		string[] rightIndices=new string[]{"B3","B4","C3","C4"};
		
		for (int i=0;i<4;i++)
		{
			// Any t above 0.25 snaps to 1: t = 0.2 gives 0.8 and stays 0.2, while t = 0.3 gives
			// 1.2 and becomes 1, fully closed. Each marker is then lerped from its base UV toward
			// A1 for B1, B2, C1, C2 and toward A2 for B3, B4, C3, C4.
			t=(t*4 <=1 )? t : 1;
		
			int uvIndexA=Convert.ToInt32(uvs[leftIndices[i]]);
			int uvIndexB=Convert.ToInt32(uvs[rightIndices[i]]);
		
		
		
			Vector2 posA;
			Vector2 posB;
		
			Vector2 targetA=(Vector2)baseLocs["A1"];
			Vector2 targetB=(Vector2)baseLocs["A2"];


			posA=(Vector2)baseLocs[(leftIndices[i])];
			uvlist[uvIndexA]=posA+ (-posA+targetA)*t;
		
			posB=(Vector2)baseLocs[(rightIndices[i])];
			uvlist[uvIndexB]=posB+ (-posB+targetB)*t;
		
		}
		
			
		return uvlist;
	}
	
	public virtual Vector2[] blinkRight (Vector2[] uvlist,float t)
	{
		
		if (baseLocs==null) return uvlist;
		
		if (!baseLocs.ContainsKey("D1") || !baseLocs.ContainsKey("D2") ) return uvlist;
		
		if (t > 1) t=1;
		else if (t < 0) t=0;
		
		string[] leftIndices=new string[]{"E1","E2","F1","F2"};
		string[] rightIndices=new string[]{"E3","E4","F3","F4"};
		
		for (int i=0;i<4;i++)
		{
			// Same snap as blinkLeft; here E1, E2, F1, F2 move toward D1 and E3, E4, F3, F4 toward
			// D2.
			t=(t*4 <=1 )? t : 1;
		
			int uvIndexA=Convert.ToInt32(uvs[leftIndices[i]]);
			int uvIndexB=Convert.ToInt32(uvs[rightIndices[i]]);
		
		
		
			Vector2 posA;
			Vector2 posB;
		
			Vector2 targetA=(Vector2)baseLocs["D1"];
			Vector2 targetB=(Vector2)baseLocs["D2"];


			posA=(Vector2)baseLocs[(leftIndices[i])];
			uvlist[uvIndexA]=posA+ (-posA+targetA)*t;
		
			posB=(Vector2)baseLocs[(rightIndices[i])];
			uvlist[uvIndexB]=posB+ (-posB+targetB)*t;
		
		}
		
			
		return uvlist;
	}
	
}
