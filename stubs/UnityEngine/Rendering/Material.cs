// Stand-in for the Unity engine: Material, ProceduralMaterial and its property descriptions, Texture, Texture2D,
// Sprite (values held). Not Unity's code.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		// Property values by name, in arrays so that a copy (Instantiate) gets its own.
		string[] m_Keys = new string[0];
		object[] m_Values = new object[0];

		/// <summary>
		/// The material is made without any shader. Unity's public constructors take a shader, or a
		/// material to copy.
		/// </summary>
		public Material() { }

		T Get<T>(string key, T fallback)
		{
			int i = Array.IndexOf(m_Keys, key);
			return i >= 0 && m_Values[i] is T v ? v : fallback;
		}
		void Set(string key, object value)
		{
			int i = Array.IndexOf(m_Keys, key);
			if (i < 0)
			{
				m_Keys = m_Keys.Append(key).ToArray();
				m_Values = m_Values.Append(value).ToArray();
			}
			else m_Values[i] = value;
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => Get("_MainTex@scale", Vector2.one); set => Set("_MainTex@scale", value); }

		public Color GetColor(string propertyName) => Get(propertyName, propertyName == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f));
		public void SetColor(string propertyName, Color color) => Set(propertyName, color);
		public float GetFloat(string propertyName) => Get(propertyName, 0f);
		public void SetFloat(string propertyName, float value) => Set(propertyName, value);
		public Texture GetTexture(string propertyName) => Get<Texture>(propertyName, null);
		public void SetTexture(string propertyName, Texture texture) => Set(propertyName, texture);
		public Vector2 GetTextureOffset(string propertyName) => Get(propertyName + "@offset", Vector2.zero);
		public void SetTextureOffset(string propertyName, Vector2 offset) => Set(propertyName + "@offset", offset);
	}

	public enum ProceduralPropertyType { Boolean = 0, Float = 1, Vector2 = 2, Vector3 = 3, Vector4 = 4, Color3 = 5, Color4 = 6, Enum = 7, Texture = 8 }

	public sealed class ProceduralPropertyDescription
	{
		public string name;
		public ProceduralPropertyType type;
		public bool hasRange;
		public float minimum;
		public float maximum;
		public string[] enumOptions;
	}

	/// <summary>Holds the properties that the host declares, with their values; no texture is generated.</summary>
	public sealed class ProceduralMaterial : Material
	{
		ProceduralPropertyDescription[] m_Descriptions = new ProceduralPropertyDescription[0];
		object[] m_Values = new object[0];

		public ProceduralMaterial() { }

		/// <summary>The host's side: declares a property with its range (when max &gt; min) and enum options;
		/// it starts at zero (clamped into the range), false, black, or the first option.</summary>
		public void DeclareProperty(string name, ProceduralPropertyType type, float min, float max, params string[] enumOptions)
		{
			var d = new ProceduralPropertyDescription { name = name, type = type, hasRange = max > min, minimum = min, maximum = max, enumOptions = enumOptions ?? new string[0] };
			float f = d.hasRange ? Mathf.Clamp(0f, min, max) : 0f;
			object value = type switch
			{
				ProceduralPropertyType.Boolean => false,
				ProceduralPropertyType.Float => f,
				ProceduralPropertyType.Color3 or ProceduralPropertyType.Color4 => new Color(0f, 0f, 0f, 1f),
				ProceduralPropertyType.Enum => 0,
				_ => (object)new Vector4(f, f, f, f),
			};
			int i = Index(name);
			if (i >= 0) { m_Descriptions[i] = d; m_Values[i] = value; return; }
			m_Descriptions = m_Descriptions.Append(d).ToArray();
			m_Values = m_Values.Append(value).ToArray();
		}

		int Index(string name) => Array.FindIndex(m_Descriptions, d => d.name == name);
		T Get<T>(string name) { int i = Index(name); return i >= 0 && m_Values[i] is T v ? v : default; }
		// As in Unity, a name that is not a property of the material is ignored.
		void Set(string name, object value) { int i = Index(name); if (i >= 0) m_Values[i] = value; }

		public ProceduralPropertyDescription[] GetProceduralPropertyDescriptions() => (ProceduralPropertyDescription[])m_Descriptions.Clone();
		public bool GetProceduralBoolean(string inputName) => Get<bool>(inputName);
		public void SetProceduralBoolean(string inputName, bool value) => Set(inputName, value);
		public float GetProceduralFloat(string inputName) => Get<float>(inputName);
		public void SetProceduralFloat(string inputName, float value) => Set(inputName, value);
		public Vector4 GetProceduralVector(string inputName) => Get<Vector4>(inputName);
		public void SetProceduralVector(string inputName, Vector4 value) => Set(inputName, value);
		public Color GetProceduralColor(string inputName) => Get<Color>(inputName);
		public void SetProceduralColor(string inputName, Color value) => Set(inputName, value);
		public int GetProceduralEnum(string inputName) => Get<int>(inputName);
		public void SetProceduralEnum(string inputName, int value) => Set(inputName, value);
		public void RebuildTextures() { }
	}

	public class Texture : Object
	{
		public virtual int width { get; internal set; }
		public virtual int height { get; internal set; }
	}

	public class Texture2D : Texture { }

	public sealed class Sprite : Object
	{
		/// <summary>
		/// Nothing sets this here, so it stays the default zero-size box at the origin. In Unity it
		/// is the sprite's extent in its local space.
		/// </summary>
		public Bounds bounds { get; }
	}
}
