// Stand-in for the Unity engine: Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, MeshFilter. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		// The materials this renderer copied for itself (renderer.material), so it copies each only once.
		[NoCopy] readonly List<Material> m_Own = new List<Material>();

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }

		public Material sharedMaterial
		{
			get => m_Materials.Length > 0 ? m_Materials[0] : null;
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }

		/// <summary>This renderer's own copy of its first material, made on first use, as in Unity.</summary>
		public Material material
		{
			get { OwnAll(); return sharedMaterial; }
			set { sharedMaterial = value; if (value) m_Own.Add(value); }
		}
		public Material[] materials
		{
			get { OwnAll(); return sharedMaterials; }
			set { sharedMaterials = value; foreach (Material m in m_Materials) if (m) m_Own.Add(m); }
		}

		void OwnAll()
		{
			for (int i = 0; i < m_Materials.Length; i++)
			{
				Material m = m_Materials[i];
				if (!m || m_Own.Contains(m)) continue;
				Material copy = Instantiate(m);
				copy.name = m.name + " (Instance)";
				m_Materials[i] = copy;
				m_Own.Add(copy);
			}
		}

		/// <summary>The mesh's bounds in the object's space, if it has a mesh.</summary>
		internal virtual Bounds? LocalBounds
		{
			get { MeshFilter f = GetComponent<MeshFilter>(); return f && f.sharedMesh ? f.sharedMesh.bounds : (Bounds?)null; }
		}

		/// <summary>The world axis-aligned box around the mesh's bounds under the transform.</summary>
		public Bounds bounds
		{
			get
			{
				if (!(LocalBounds is Bounds local)) return new Bounds(transform.position, Vector3.zero);
				Vector3 min = local.min, max = local.max;
				var b = new Bounds(transform.TransformPoint(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		internal override Bounds? LocalBounds => sharedMesh ? sharedMesh.bounds : (Bounds?)null;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		internal override Bounds? LocalBounds => sprite ? sprite.bounds : (Bounds?)null;
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		[NoCopy] bool m_Owned;

		public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; m_Owned = false; } }
		/// <summary>This object's own copy of sharedMesh, made on first use (a new empty mesh if there is none), as in Unity.</summary>
		public Mesh mesh
		{
			get
			{
				if (!m_Owned || !m_Mesh)
				{
					m_Mesh = m_Mesh ? m_Mesh.Duplicate(m_Mesh.name + " Instance") : new Mesh();
					m_Owned = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_Owned = true; }
		}
	}
}
