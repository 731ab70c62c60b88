/*
 * Declares the three serializable camera kinds, numbered 0 to 2.
 */
using UnityEngine;
[System.Serializable]
public enum AmazingFrogCameraType {
  GAMEPLAY_CAMERA,
  SHARED_CAMERA,
  MOVIE_CAMERA
};
