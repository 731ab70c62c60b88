/*
 * Holds the exit placement style that fjFrogData.ReleaseHold passes to the character and ragdoll,
 * defaulting to STAND.
 */
using System;

[System.Serializable]
public class ExitStyle
{
 
    public ExitPlacementStyle exitPlacementStyle;

    public ExitStyle()
    {
        this.exitPlacementStyle = ExitPlacementStyle.STAND;
    }
}
