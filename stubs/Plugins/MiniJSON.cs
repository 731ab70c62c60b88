// Replacement for the MiniJSON script: only the members the game calls. Not the original code.
// Parsing and writing are handed to .NET's System.Text.Json.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

/// <summary>JSON to and from Hashtable (objects), ArrayList (arrays), double (numbers), string, bool and null.</summary>
public static class MiniJSON
{
	/// <summary>Parses JSON text; objects become Hashtable, arrays ArrayList, numbers double. Null on bad or empty input.</summary>
	public static object jsonDecode(string json)
	{
		if (string.IsNullOrEmpty(json)) return null;
		try
		{
			using JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
			return Read(doc.RootElement);
		}
		catch (Exception e) when (e is JsonException || e is FormatException) { return null; }
	}

	/// <summary>Writes a value as JSON: dictionaries as objects, other collections as arrays, Vector2/3/4, Quaternion
	/// and Color as arrays of their components (the [x, y] lists the game reads back). Null if a value cannot be written.</summary>
	public static string jsonEncode(object json)
	{
		try
		{
			using var stream = new MemoryStream();
			using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Write(writer, json, 0);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
		catch (Exception e) when (e is InvalidOperationException || e is ArgumentException) { return null; }
	}

	static object Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				var h = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) h[p.Name] = Read(p.Value);
				return h;
			case JsonValueKind.Array:
				var a = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray()) a.Add(Read(item));
				return a;
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	static void Write(Utf8JsonWriter w, object v, int depth)
	{
		if (depth > 64) throw new InvalidOperationException("nested too deeply");
		switch (v)
		{
			case null: w.WriteNullValue(); return;
			case string s: w.WriteStringValue(s); return;
			case char c: w.WriteStringValue(c.ToString()); return;
			case bool b: w.WriteBooleanValue(b); return;
			case Enum en: w.WriteStringValue(en.ToString()); return;
			case float f: if (float.IsFinite(f)) w.WriteNumberValue(f); else w.WriteNullValue(); return;
			case double d: if (double.IsFinite(d)) w.WriteNumberValue(d); else w.WriteNullValue(); return;
			case decimal m: w.WriteNumberValue(m); return;
			case ulong u: w.WriteNumberValue(u); return;
			case sbyte or byte or short or ushort or int or uint or long: w.WriteNumberValue(Convert.ToInt64(v)); return;
			case Vector2 v2: Floats(w, v2.x, v2.y); return;
			case Vector3 v3: Floats(w, v3.x, v3.y, v3.z); return;
			case Vector4 v4: Floats(w, v4.x, v4.y, v4.z, v4.w); return;
			case Quaternion q: Floats(w, q.x, q.y, q.z, q.w); return;
			case Color col: Floats(w, col.r, col.g, col.b, col.a); return;
			case IDictionary dict:
				w.WriteStartObject();
				for (IDictionaryEnumerator en = dict.GetEnumerator(); en.MoveNext();) { w.WritePropertyName(en.Key.ToString()); Write(w, en.Value, depth + 1); }
				w.WriteEndObject();
				return;
			case IEnumerable list:
				w.WriteStartArray();
				foreach (object item in list) Write(w, item, depth + 1);
				w.WriteEndArray();
				return;
			default: w.WriteStringValue(v.ToString()); return;
		}
	}

	static void Floats(Utf8JsonWriter w, params float[] values)
	{
		w.WriteStartArray();
		foreach (float f in values) Write(w, f, 0);
		w.WriteEndArray();
	}
}
