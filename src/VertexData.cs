/*
 * Serializable container that holds one array of vertex positions.
 */
using System;
[Serializable]
public class VertexData
{
    public UnityEngine.Vector3[] permaVerts;
}
