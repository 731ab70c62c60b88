/*
 * Declares serializable option sets for particle sources, emission, sorting, text alignment, doors
 * and screen scaling; none holds logic. Unity stores enum fields by integer, so reordering or
 * inserting members changes what saved values mean.
 */
using UnityEngine;


[System.Serializable]
public enum OVERFLOWMODE {
    SourceTransform,
    ParticleSystemTransform,
    World,
    SourcePoint
}


[System.Serializable]
public enum COLORSOURCE {
    Source,
    LifetimeColor
}


[System.Serializable]
public enum LERPTYPE {
    PositionColor,
    Position,
    Color
}


[System.Serializable]
public enum SOURCE {
    State,
    Transform,
    WorldObject,
    SkinnedWorldObject,
    Script,
    Paint,
    Projection
}

[System.Serializable]
public enum EMISSIONMODE {
    Time,
    Scripted
}


[System.Serializable]
public enum BRUSHDETAIL {
    Perfect,
    High,
    Medium,
    Low
}


[System.Serializable]
public enum MESHMODE {
    Uv,
    Vertex
}


[System.Serializable]
public enum SORTING {
    Scrambled,
    ScrambledLinear,
    Burst,
    Linear,
    Reversed,
    NearestNeighbor,
    NearestNeighborReversed,
    Custom
}


[System.Serializable]
public enum SOURCESCATTERSPACE {
    Local,
    Global
}


[System.Serializable]
public enum PIXELMODE {
    Bilinear,
    Pixel32
}


[System.Serializable]
public enum MovementTransferOnJump {
    None,
    InitTransfer,
    PermaTransfer,
    PermaLocked
}


[System.Serializable]
public enum TRANSITION {
    None,
    Lerp,
    Fade,
    Fade2
}


[System.Serializable]
public enum DoorSlideAxis {
    X,
    Y,
    Z
}


[System.Serializable]
public enum FJTextChunkAlign {
    CENTER,
    LEFT,
    RIGHT
}


/// <summary>
/// FJTextChunkAlign and TextChunkAlign have the same members but are separate types, so values
/// convert only by cast.
/// </summary>
[System.Serializable]
public enum TextChunkAlign {
    CENTER,
    LEFT,
    RIGHT
}


[System.Serializable]
public enum WhenDoneCircleShot {
    Nothing,
    Inactivate,
    Destroy
}


[System.Serializable]
public enum PLAYGROUNDORIGIN {
    /// <summary>
    /// Members run row by row, so value / 3 gives the row and value % 3 the column; MiddleRight is
    /// 5, row 1, column 2.
    /// </summary>
    TopLeft,
    TopCenter,
    TopRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    BottomLeft,
    BottomCenter,
    BottomRight
}


[System.Serializable]
public enum ScaleDisplayMode {
	PORTRAIT,
	LANDSCAPE
}


[System.Serializable]
public enum ScaleAlignment {
	/// <summary>
	/// Unlike PLAYGROUNDORIGIN, these values are not in grid order: CENTER is 2 and TOPCENTER is 7.
	/// </summary>
	TOPLEFT,
	TOPRIGHT,
	CENTER,
	LEFTCENTER,
	RIGHTCENTER,
	BOTTOMLEFT,
	BOTTOMRIGHT,
	TOPCENTER,
	BOTTOMCENTER
}
