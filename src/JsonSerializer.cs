/*
 * Copies a parsed JSON table, in the shapes JsonExtensions produces, onto an object by reflection.
 * HashtableToObject looks up each marked member's key in the table and passes the value to
 * ConvertValue, which turns it into the member's type. A nested table becomes a new object that is
 * filled by calling back into HashtableToObject, so a whole object graph loads in one pass.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Fills the [JsonSerializable] fields and properties of an object from a parsed JSON table.
/// Keys missing from the table leave their member as it is.
/// </summary>
public static class JsonSerializer {
	/// <summary>
	/// DeclaredOnly stops each level of the base-class walk from listing inherited public members
	/// again, so each member is set once.
	/// </summary>
	const BindingFlags MEMBER_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static void HashtableToObject(object target, Hashtable data) {
		// Walks the base classes too, so their private members are filled as well.
		for (Type type = target.GetType(); type != null; type = type.BaseType) {
			foreach (FieldInfo field in type.GetFields(MEMBER_FLAGS)) {
				var attribute = field.GetCustomAttribute<JsonSerializableAttribute>();
				if (attribute != null && data.ContainsKey(attribute.Key)) {
					field.SetValue(target, ConvertValue(data[attribute.Key], field.FieldType, attribute.ElementType));
				}
			}
			foreach (PropertyInfo property in type.GetProperties(MEMBER_FLAGS)) {
				var attribute = property.GetCustomAttribute<JsonSerializableAttribute>();
				if (attribute != null && data.ContainsKey(attribute.Key)) {
					property.SetValue(target, ConvertValue(data[attribute.Key], property.PropertyType, attribute.ElementType));
				}
			}
		}
	}

	static object ConvertValue(object value, Type type, Type elementType) {
		if (value == null) {
			// A JSON null gives a value-typed member its default, such as 0 for an int, instead of
			// failing on null.
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
		if (type.IsEnum) {
			var name = value as string;
			// An enum is read either from its member name or from its number.
			return name != null ? Enum.Parse(type, name) : Enum.ToObject(type, Convert.ToInt64(value));
		}
		if (type == typeof(DateTime)) {
			return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
		}
		if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)) {
			// JSON numbers arrive as long or double, and ChangeType narrows them; for example,
			// long 3 becomes int 3.
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
		if (typeof(IDictionary).IsAssignableFrom(type)) {
			Type[] arguments = type.GetGenericArguments();
			var dictionary = (IDictionary)Activator.CreateInstance(type);
			// Hashtable keys are always strings, so a dictionary keyed by int turns "5" into 5
			// through the primitive branch.
			foreach (DictionaryEntry entry in (Hashtable)value) {
				object key = ConvertValue(entry.Key, arguments[0], null);
				dictionary[key] = ConvertValue(entry.Value, elementType ?? arguments[1], null);
			}
			return dictionary;
		}
		if (typeof(IList).IsAssignableFrom(type)) {
			var list = (IList)Activator.CreateInstance(type);
			foreach (object item in (ArrayList)value) {
				list.Add(ConvertValue(item, elementType ?? type.GetGenericArguments()[0], null));
			}
			return list;
		}
		var table = value as Hashtable;
		if (table != null) {
			// Passing true allows a non-public parameterless constructor.
			object instance = Activator.CreateInstance(type, true);
			HashtableToObject(instance, table);
			return instance;
		}
		// A value of any other type passes through unchanged.
		return value;
	}
}
