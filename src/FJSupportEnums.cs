using UnityEngine;



///<summary>
///Hand.
///Which hand enums for determining which hand to attack with
///</summary>
[System.Serializable]
public enum fjHand { LEFT, RIGHT, BOTH };


///<summary>
///Holding animation type.
///Which type of holding you do.
///</summary>
[System.Serializable]
public enum fjHoldAnimationType {
    NONE,
    FISTS,
    LIGHT_SWORD,
    HEAVY_SWORD
}

///<summary>
///Holding type.
///</summary>
[System.Serializable]
public enum fjHoldType {
    HOLD,
    WEAR,
    GUN,
    MELEE
}
