/*
 * Holds a placement slot and offers empty interaction hooks that can be overridden, since both are
 * virtual.
 */
using System;
using UnityEngine;
[System.Serializable]
public class fjTriggerFrogAction : MonoBehaviour
{
    public fjFrogPlacement placementSlot;
    
    public virtual void StartInteraction()
    {
    }

    public virtual void ActivateInteraction(fjFrogData frogData)
    {
    }

    public virtual void Main()
    {
    }
}
