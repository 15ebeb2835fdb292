// Stand-in for the JSON class the scripts use (objects as Hashtable, arrays as ArrayList), handed
// on to System.Text.Json.
using System.Collections;
using System.Text.Json;

public static class JSON
{
	public static string JsonEncode(object json)
	{
		return JsonSerializer.Serialize(json);
	}

	// Null where the text is not JSON.
	public static object JsonDecode(string json)
	{
		try
		{
			using (JsonDocument cDocument = JsonDocument.Parse(json))
			{
				return ToValue(cDocument.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object ToValue(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable cTable = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					cTable[p.Name] = ToValue(p.Value);
				}
				return cTable;
			case JsonValueKind.Array:
				ArrayList cList = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
				{
					cList.Add(ToValue(item));
				}
				return cList;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
