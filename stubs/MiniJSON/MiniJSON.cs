// Stand-in for MiniJSON (a small JSON helper for Unity): objects are Hashtable, arrays ArrayList,
// numbers double; System.Text.Json does the parsing and writing. Invalid text decodes to null.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJSON
{
	public static object jsonDecode(string json)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return ToObject(doc.RootElement);
		}
		catch (Exception e) when (e is JsonException || e is ArgumentNullException)
		{
			return null;
		}
	}

	public static string jsonEncode(object json)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Write(w, json);
			return Encoding.UTF8.GetString(ms.ToArray());
		}
	}

	static object ToObject(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable h = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) h[p.Name] = ToObject(p.Value);
				return h;
			case JsonValueKind.Array:
				ArrayList a = new ArrayList();
				foreach (JsonElement v in e.EnumerateArray()) a.Add(ToObject(v));
				return a;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	static void Write(Utf8JsonWriter w, object o)
	{
		if (o == null) w.WriteNullValue();
		else if (o is string s) w.WriteStringValue(s);
		else if (o is bool b) w.WriteBooleanValue(b);
		else if (o is IDictionary d)
		{
			w.WriteStartObject();
			foreach (DictionaryEntry en in d)
			{
				w.WritePropertyName(en.Key.ToString());
				Write(w, en.Value);
			}
			w.WriteEndObject();
		}
		else if (o is IList l)
		{
			w.WriteStartArray();
			foreach (object v in l) Write(w, v);
			w.WriteEndArray();
		}
		else if (Type.GetTypeCode(o.GetType()) is >= TypeCode.SByte and <= TypeCode.Decimal && !(o is Enum)) w.WriteNumberValue(Convert.ToDouble(o));
		else w.WriteStringValue(o.ToString());
	}
}
