using UnityEngine;

/// <summary>
/// ExitPlacementStyle.
/// ways exit lands.
/// </summary>
[System.Serializable]
public enum ExitPlacementStyle {
    STAND,
    LIMP,
    LAUNCH
}
