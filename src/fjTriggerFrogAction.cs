using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang;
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
