// Stand-in for the Unity engine: Mesh (its arrays, bounds and normals computed). Not Unity's code.
using System;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0], m_Uv2 = new Vector2[0];
		Color[] m_Colors = new Color[0];
		int[] m_Triangles = new int[0];

		// As in Unity, the getters give copies: a script changes a mesh by assigning an array back.
		public Vector3[] vertices { get => Copy(m_Vertices); set => m_Vertices = Copy(value); }
		public Vector3[] normals { get => Copy(m_Normals); set => m_Normals = Copy(value); }
		public Vector2[] uv { get => Copy(m_Uv); set => m_Uv = Copy(value); }
		public Vector2[] uv2 { get => Copy(m_Uv2); set => m_Uv2 = Copy(value); }
		public Color[] colors { get => Copy(m_Colors); set => m_Colors = Copy(value); }
		/// <summary>Assigning triangles recalculates the bounds, as in Unity.</summary>
		public int[] triangles { get => Copy(m_Triangles); set { m_Triangles = Copy(value); RecalculateBounds(); } }
		public Bounds bounds { get; set; }

		static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

		public void Clear() => Clear(true);
		public void Clear(bool keepVertexLayout)
		{
			m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Uv = new Vector2[0]; m_Uv2 = new Vector2[0];
			m_Colors = new Color[0]; m_Triangles = new int[0]; bounds = default;
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = default; return; }
			var b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}

		/// <summary>Each vertex gets the normalized sum of the (area-weighted) normals of the triangles that use it.</summary>
		public void RecalculateNormals()
		{
			var n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
				Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += face; n[b] += face; n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}

		public void MarkDynamic() { }

		/// <summary>A copy of this mesh as a new asset (MeshFilter.mesh gives each object its own).</summary>
		internal Mesh Duplicate(string newName) => new Mesh
		{
			name = newName, m_Vertices = Copy(m_Vertices), m_Normals = Copy(m_Normals), m_Uv = Copy(m_Uv), m_Uv2 = Copy(m_Uv2),
			m_Colors = Copy(m_Colors), m_Triangles = Copy(m_Triangles), bounds = bounds,
		};
	}
}
