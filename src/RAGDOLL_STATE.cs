using UnityEngine;

// Declared enumerated type of the ragdoll states
[System.Serializable]
public enum RAGDOLL_STATE {
  RAGDOLL= 1,
  ANIMATING= 0,
  TRANSITION= 2,
  PLACEMENT= 3
};
