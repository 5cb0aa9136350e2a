using System;

/// <summary>
/// Marks a field or property that JsonSerializer fills from the JSON key. elementType names the
/// type of a list's items or a dictionary's values when they are objects read from JSON.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class JsonSerializableAttribute : Attribute {

	public JsonSerializableAttribute(string key, Type elementType = null) {
		this.Key = key;
		this.ElementType = elementType;
	}

	public string Key { get; private set; }

	public Type ElementType { get; private set; }
}
