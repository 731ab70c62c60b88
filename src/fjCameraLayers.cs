/*
 * Configures the attached camera before each of its renders. It sets per-layer cull distances
 * scaled from the draw distance held by fjCameraManager, a culling mask with or without the Water
 * layer, the clip planes, and a background colour matching the fog. It also keeps a solar flare
 * object, if the scene has one, in a fixed direction from this camera. Changes to showWater or to
 * the manager's distance take effect on the next OnPreRender, which reapplies everything every
 * frame.
 */
using UnityEngine;

public class fjCameraLayers : MonoBehaviour
{
	protected Camera myCamera = null;
	
	protected int currentCameraProfle = 3;
	public bool forceMaxDistance = false;
	/// <summary>
	/// Inspector value of maximumCullDistance, captured in Awake; used as the far clip plane when
	/// forceMaxDistance is set.
	/// </summary>
	protected float forcedDistance = 8000f;
	
	public float maximumCullDistance = 8000;
	public float minCullDistance = 1.8f;
	protected bool hasSolarFlare = false;
	protected fjFlarePosition solarFlare;
	
	public bool showWater = true;
	
	public bool cullToFog = false;
	public bool useOptimizedLayers = true;
	
	/// <summary>
	/// Maps layer names to the indices used as slots in the 32-entry cull distance array.
	/// </summary>
	protected System.Collections.Hashtable layerNumbers;
	
	virtual public void Awake()
	{
		SetLayerNumbers();
		
		// Must come before SetCameraDistances, which replaces maximumCullDistance with the
		// manager's value, so the inspector value is kept here.
		forcedDistance = maximumCullDistance;
		
		SetCameraDistances();
		
		solarFlare = FindObjectOfType(typeof(fjFlarePosition)) as fjFlarePosition;
		if(solarFlare!=null) hasSolarFlare = true;
	}
	
	virtual public void SetDrawDepth(float distance)
	{
		maximumCullDistance = distance;
		
		SetCameraDistances();
	}
	
	//used by fjCameraManager
	virtual public void ShowWater(bool show)
	{
		showWater = show;
	}
	
	virtual public void SetLayerNumbers()
	{
		layerNumbers = new System.Collections.Hashtable();
		
		layerNumbers["Default"] = 0;
		layerNumbers["TransparentFX"] = 1;
		layerNumbers["Ignore Raycast"] = 2;
		layerNumbers["Water"] = 4;
		layerNumbers["UI"] = 5;
		layerNumbers["Avatar"] = 8;
		layerNumbers["Ragdoll"] = 9;
		layerNumbers["Terrain"] = 10;
		layerNumbers["Building"] = 11;
		layerNumbers["BuildingDetailed"] = 12;
		layerNumbers["PixelWorld"] = 13;
		layerNumbers["BuildingNoCamera"] = 14;
		layerNumbers["MovableSmall"] = 15;
		layerNumbers["MovableMedium"] = 16;
		layerNumbers["MovableLarge"] = 17;
		layerNumbers["RestrictCameraOnly"] = 18;
		layerNumbers["ExtraCollision"] = 19;
		layerNumbers["Mechanics"] = 20;
		layerNumbers["FrogInteraction"] = 21;
		layerNumbers["RagdollDeactivated"] = 22;
		layerNumbers["alpha"] = 23;
		layerNumbers["beta"] = 24;
		layerNumbers["gamma"] = 25;
	}
	
	virtual public void SetCameraDistances()
	{
		if(!myCamera) myCamera = camera;
		
		// Replaces the field on every call, including a value just stored by SetDrawDepth.
		maximumCullDistance = fjCameraManager.GetInstance().GetDrawCullDistance();
		
		myCamera.backgroundColor = RenderSettings.fogColor;
	
		// Slots left at 0 use the camera's far clip plane, as Unity does for zero layer cull
		// distances.
		float[] distances = new float[32];
		float veryclose = 30f; //going from nearest to farthest
		float nearer = 20f;
		float near = 10f;
		
		float far = 8000f; // what the farThest objects are capeabl eof seeing
		
		if(distances==null) return;
		if(layerNumbers==null) return;
		
		// Divisors shrink distances for smaller content: with the manager's default of 8000,
		// Default and MovableSmall get about 267, MovableMedium 400, the layers divided by near
		// 800, while Building keeps 8000.
		distances[(int)layerNumbers["Default"]] = maximumCullDistance / veryclose;
		distances[(int)layerNumbers["TransparentFX"]] = maximumCullDistance / veryclose;
		// Water and Terrain never cull closer than far: a draw distance of 4000 still gives them
		// 8000, while 12000 gives 12000.
		distances[(int)layerNumbers["Water"]] = maximumCullDistance >= far ? maximumCullDistance : far;
		
		distances[(int)layerNumbers["Ragdoll"]] = maximumCullDistance / near;
		
		distances[(int)layerNumbers["Terrain"]] = maximumCullDistance >= far ? maximumCullDistance : far;
		
		distances[(int)layerNumbers["Building"]] = maximumCullDistance;
		distances[(int)layerNumbers["BuildingDetailed"]] = maximumCullDistance / near;
		distances[(int)layerNumbers["BuildingNoCamera"]] = maximumCullDistance / near;
		
		distances[(int)layerNumbers["MovableSmall"]] = maximumCullDistance / veryclose;
		distances[(int)layerNumbers["MovableMedium"]] = maximumCullDistance / nearer;
		distances[(int)layerNumbers["MovableLarge"]] = maximumCullDistance / near;
		
		distances[(int)layerNumbers["RestrictCameraOnly"]] = maximumCullDistance / near;
		
		distances[(int)layerNumbers["Mechanics"]] = maximumCullDistance / near;
		
		distances[(int)layerNumbers["RagdollDeactivated"]] = maximumCullDistance / near;
		
		distances[(int)layerNumbers["alpha"]] = maximumCullDistance / near;
		distances[(int)layerNumbers["beta"]] = maximumCullDistance / near;
		distances[(int)layerNumbers["gamma"]] = maximumCullDistance / near;
		
		// what can I See!
		if(!showWater) //default layers only
		{
			myCamera.cullingMask = (1 << LayerMask.NameToLayer("Default")) 
								 | (1 << LayerMask.NameToLayer("TransparentFX")) 
								 | (1 << LayerMask.NameToLayer("Ragdoll")) 
								 | (1 << LayerMask.NameToLayer("Terrain")) 
								 | (1 << LayerMask.NameToLayer("Building")) 
								 | (1 << LayerMask.NameToLayer("BuildingDetailed"))
								 | (1 << LayerMask.NameToLayer("BuildingNoCamera"))  
								 | (1 << LayerMask.NameToLayer("MovableSmall")) 
								 | (1 << LayerMask.NameToLayer("MovableMedium")) 
								 | (1 << LayerMask.NameToLayer("MovableLarge"))
								 | (1 << LayerMask.NameToLayer("Mechanics"))
								 | (1 << LayerMask.NameToLayer("ParticlePhysics"))
								 | (1 << LayerMask.NameToLayer("RagdollDeactivated"))
								 | (1 << LayerMask.NameToLayer("NoFlesh"))
								 | (1 << LayerMask.NameToLayer("alpha"))
								 | (1 << LayerMask.NameToLayer("beta"))
								 | (1 << LayerMask.NameToLayer("gamma"))
								 ;
		}
		else //layer culling for performance
		{
			myCamera.cullingMask = (1 << LayerMask.NameToLayer("Default")) 
								 | (1 << LayerMask.NameToLayer("TransparentFX")) 
								 | (1 << LayerMask.NameToLayer("Water")) 
								 | (1 << LayerMask.NameToLayer("Ragdoll")) 
								 | (1 << LayerMask.NameToLayer("Terrain")) 
								 | (1 << LayerMask.NameToLayer("Building")) 
								 | (1 << LayerMask.NameToLayer("BuildingDetailed"))
								 | (1 << LayerMask.NameToLayer("BuildingNoCamera"))  
								 | (1 << LayerMask.NameToLayer("MovableSmall")) 
								 | (1 << LayerMask.NameToLayer("MovableMedium")) 
								 | (1 << LayerMask.NameToLayer("MovableLarge"))
								 | (1 << LayerMask.NameToLayer("Mechanics"))
								 | (1 << LayerMask.NameToLayer("ParticlePhysics"))
								 | (1 << LayerMask.NameToLayer("RagdollDeactivated"))
								 | (1 << LayerMask.NameToLayer("NoFlesh"))
								 | (1 << LayerMask.NameToLayer("alpha"))
								 | (1 << LayerMask.NameToLayer("beta"))
								 | (1 << LayerMask.NameToLayer("gamma"))
								 ;
		}
		
		// Without forceMaxDistance the far plane stays at 8000 whatever the manager's draw
		// distance; only per-layer culling changes.
		if(forceMaxDistance)
		{
			myCamera.farClipPlane = forcedDistance;
			myCamera.nearClipPlane = minCullDistance;
		}
		else
		{
			myCamera.farClipPlane = far;
			myCamera.nearClipPlane = minCullDistance;// meters from camera to nearest object it draws
		}
		
		// When false, the distances above are not assigned and the camera keeps its existing layer
		// cull distances.
		if(useOptimizedLayers) myCamera.layerCullDistances = distances;
	}
	
	virtual public void OnPreRender()
	{
		// Recomputing on each render picks up changes to showWater, fog colour and the manager's
		// draw distance with no separate notify step.
		SetCameraDistances();
		
		if(hasSolarFlare && solarFlare)
			solarFlare.UpdatePosition(transform);
	}
	
}
