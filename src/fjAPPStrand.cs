/*
 * Each strand registers itself at Start in three shared static queues. Callers then take strands
 * first-in first-out by a type code: 1 reads the beta queue, 2 the alpha queue and 3 the gamma
 * queue. GetTarget maps the same codes to a strand's own target transforms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class fjAPPStrand : MonoBehaviour
{
	[NonSerialized]
	public static List<fjAPPStrand> alphaTargets = new List<fjAPPStrand>();

	[NonSerialized]
	public static List<fjAPPStrand> betaTargets = new List<fjAPPStrand>();

	[NonSerialized]
	public static List<fjAPPStrand> gammaTargets = new List<fjAPPStrand>();

	public static void AddTargets(fjAPPStrand strand)
	{
		alphaTargets.Add(strand);
		betaTargets.Add(strand);
		gammaTargets.Add(strand);
	}
	
	/// <summary>
	/// Removes and returns the front strand of the queue picked by the code, or null when that
	/// queue is empty or the code is not 1 to 3. A strand taken from one queue stays in the other
	/// two.
	/// </summary>
	public static fjAPPStrand GetNextTargetStrand(int _type)
	{
        fjAPPStrand strand = null;

        switch(_type)
        {
        case 1:
		if (betaTargets.Count <= 0)
			return null;
		
		strand = betaTargets[0];
		
		betaTargets.RemoveAt(0);
		
		return strand;

        case 2:
		
		if (alphaTargets.Count <= 0)
			return null;
		
		strand = alphaTargets[0];
		
		alphaTargets.RemoveAt(0);
		
		return strand;

        case 3:
		
		if (gammaTargets.Count <= 0)
			return null;
		
		strand = gammaTargets[0];
		
		gammaTargets.RemoveAt(0);
		
		return strand;

        default:
            return null;
        }
	}	
	protected GameObject gammaPart;
	protected GameObject alphaPart;
	protected GameObject betaPart;
	public Transform gammaTarget;
	public Transform alphaTarget;
	public Transform betaTarget;
	
	public virtual void Start()
	{
		AddTargets(gameObject.GetComponent<fjAPPStrand>());

		gammaPart = gammaTarget.parent.gameObject;
		alphaPart = alphaTarget.parent.gameObject;
		betaPart = betaTarget.parent.gameObject;
	}
	
	public virtual Transform GetTarget(int _type)
	{
        // Out-of-range codes are clamped rather than rejected, so 0 gives betaTarget and 7 gives
        // gammaTarget, and the default branch is never reached.
        switch(Mathf.Clamp(_type, 1, 3))
        {
		case 1:
			return betaTarget;
			
		case 2:
			return alphaTarget;
			
		case 3:
			return gammaTarget;
			
		default:
			return null;
        }
	}
}
