using System.Collections;
using System.Text.Json;

/// <summary>
/// Parses JSON into Hashtable (objects), ArrayList (arrays), string, long or double (numbers),
/// bool and null.
/// </summary>
public static class JsonExtensions {

	/// <summary>
	/// Null when the JSON is not an object.
	/// </summary>
	public static Hashtable hashtableFromJson(this string json) {
		using (JsonDocument document = JsonDocument.Parse(json)) {
			return ToObject(document.RootElement) as Hashtable;
		}
	}

	static object ToObject(JsonElement element) {
		switch (element.ValueKind) {
			case JsonValueKind.Object:
				var table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject()) {
					table[property.Name] = ToObject(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				var list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray()) {
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long integer;
				if (element.TryGetInt64(out integer)) {
					return integer;
				}
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
