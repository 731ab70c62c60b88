/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class fjStickDisplay : MonoBehaviour
{
}
