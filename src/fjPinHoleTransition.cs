/*
 * Shrinks the mesh vertices that lie within 6 units of the mesh origin down to the origin over
 * `duration` seconds, then loads `sceneOnComplete` unless `isTeleport` is set. Start hides the
 * renderer and records each such vertex's array index, radius and position. ActivateTransition,
 * run as a coroutine, shows the renderer, enables the camera and calls DeactivatePlayer on every
 * fjFrogData found. Each frame it then rescales the recorded vertices by an ease-in-back factor,
 * using the frame time that Update stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class fjPinHoleTransition : MonoBehaviour
{
	public Renderer meshRenderer;
	
	public MeshFilter meshFilter;
	
	public string sceneOnComplete;
	
	public bool isTeleport;
	
	public fjFrogPlacement teleportLocation;
	
	public Camera targetCamera;
	
	protected bool isActivated;
	
	protected List<Hashtable> shrinkIds;
	
	protected Mesh mesh;
	
	protected Vector3[] displayVertices;
	
	protected float _deltaTime;
	
	public float duration;

	public fjPinHoleTransition()
	{
		sceneOnComplete = "none";
		duration = 5f;
	}
	
	public virtual void Start()
	{
		if (targetCamera.enabled)
		{
			Debug.Log("WARNING PIN HOLE CAMERA ENABLED");
		}
		meshRenderer.enabled = false;
		shrinkIds = new List<Hashtable>();
		mesh = meshFilter.mesh;
		displayVertices = mesh.vertices;
		int i = 0;
		for (int j = 0; j < displayVertices.Length; j++)
		{
			Vector3 vertex = displayVertices[j];
			float radius = vertex.magnitude;
			// Vertices at 6 units or more stay where they are during the transition; `i` tracks
			// `j`, so "id" is the vertex's index in the original array.
			if (radius < 6f)
			{
				Hashtable item = new global::Boo.Lang.Hash
				{
					{ "id", i },
					{ "rad", radius },
					{ "vert", vertex }
				};
				shrinkIds.Add(item);
			}
			i++;
		}
	}
	
	public virtual void Update()
	{
		_deltaTime = Time.deltaTime;
	}
	
	public virtual void ResultActivity()
	{
		if (!isTeleport)
		{
			SceneNavigator.GetInstance().loadScene(sceneOnComplete);
		}
	}
	
	public virtual IEnumerator ActivateTransition()
	{
		// The flag stops a second call from starting another shrink while one is running.
		if (!isActivated)
		{
			isActivated = true;
			float passed = 0f;
			meshRenderer.enabled = true;
			targetCamera.enabled = true;
			fjFrogData[] objs = (fjFrogData[])UnityEngine.Object.FindObjectsOfType(typeof(fjFrogData));
			for (int i = 0; i < objs.Length; i++)
			{
				fjFrogData frog = objs[i];
				frog.DeactivatePlayer();
			}
			while (isActivated)
			{
				// Progress relies on the delta time that Update captured, so the loop advances
				// only after Update has run.
				passed += _deltaTime;
				// The factor dips below zero before rising, so vertices first move outward. At
				// passed/duration = 0.5 it is 0.25 × (1.35079 − 1.70158) ≈ −0.088, which places
				// vertices at about 108.8% of their radius.
				float fact = easeInBack(0f, 1f, passed / duration);
				// Clamping to 1 collapses the recorded vertices exactly onto the origin and ends
				// the loop after this frame.
				if (!(fact < 1f))
				{
					fact = 1f;
					isActivated = false;
				}
				foreach (Hashtable entry in shrinkIds)
				{
					Vector3 vert = (Vector3)entry["vert"];
					int id = (int)entry["id"];
					float rad = (float)entry["rad"];
					displayVertices[id] = vert.normalized * (1f - fact) * rad;
				}
				// Unity's `mesh.vertices` returns a copy, so the edited array must be assigned
				// back for the change to show.
				mesh.vertices = displayVertices;
				yield return null;
			}
			ResultActivity();
			yield break;
		}
	}
	
	private float easeInBack(float start, float end, float value)
	{
		end -= start;
		value /= 1f;
		float overshoot = 1.70158f;
		return end * value * value * ((overshoot + 1f) * value - overshoot) + start;
	}
	
	private float easeOutBack(float start, float end, float value)
	{
		float overshoot = 1.70158f;
		end -= start;
		value = value / 1f - 1f;
		return end * (value * value * ((overshoot + 1f) * value + overshoot) + 1f) + start;
	}
	
	private float easeOutBounce(float start, float end, float value)
	{
		value /= 1f;
		end -= start;
		if (value < 4f / 11f)
		{
			return end * (7.5625f * value * value) + start;
		}
		else if (value < 8f / 11f)
		{
			value -= 6f / 11f;
			return end * (7.5625f * value * value + 0.75f) + start;
		}
		else if (value < 10f / 11f)
		{
			value -= 9f / 11f;
			return end * (7.5625f * value * value + 0.9375f) + start;
		}
		else
		{
			value -= 21f / 22f;
			return end * (7.5625f * value * value + 63f / 64f) + start;
		}
	}
	
	public virtual void OnDisable()
	{
		isActivated = false;
	}
	
	public virtual void Main()
	{
	}
}
