/*
 * ToJson first reduces the value to a tree of tables, lists, strings and primitives through
 * ToPlainValue, which recurses into dictionaries, lists and other objects. ObjectToHashtable
 * collects the [JsonSerializable] fields and properties of each class in the hierarchy under their
 * keys. System.Text.Json then writes that tree.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Synetro.Json {

	/// <summary>
	/// Writes JSON text: objects by their [JsonSerializable] members (the reverse of JsonSerializer),
	/// tables, dictionaries, lists and plain values as they are.
	/// </summary>
	public static class JsonWriter {
		/// <summary>
		/// DeclaredOnly, together with the walk up BaseType, reads each class's own members once,
		/// including private ones of base classes.
		/// </summary>
		const BindingFlags MEMBER_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static string ToJson(object value) {
			return System.Text.Json.JsonSerializer.Serialize(ToPlainValue(value));
		}

		static object ToPlainValue(object value) {
			if (value == null || value is string || value.GetType().IsPrimitive) {
				return value;
			}
			if (value is Enum) {
				return value.ToString();
			}
			if (value is DateTime) {
				// No zone suffix, so JsonSerializer reads back the same ticks.
				return ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
			}
			var dictionary = value as IDictionary;
			if (dictionary != null) {
				var table = new Hashtable();
				foreach (DictionaryEntry entry in dictionary) {
					// Keys become invariant strings, so key 3 is written as "3". Two keys with the
					// same text keep the later value.
					table[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ToPlainValue(entry.Value);
				}
				return table;
			}
			var list = value as IList;
			if (list != null) {
				var items = new ArrayList();
				foreach (object item in list) {
					items.Add(ToPlainValue(item));
				}
				return items;
			}
			return ObjectToHashtable(value);
		}

		static Hashtable ObjectToHashtable(object source) {
			var table = new Hashtable();
			// The derived class is read first, so a base member with the same key overwrites the
			// derived value.
			for (Type type = source.GetType(); type != null; type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(MEMBER_FLAGS)) {
					var attribute = field.GetCustomAttribute<JsonSerializableAttribute>();
					if (attribute != null) {
						table[attribute.Key] = ToPlainValue(field.GetValue(source));
					}
				}
				foreach (PropertyInfo property in type.GetProperties(MEMBER_FLAGS)) {
					var attribute = property.GetCustomAttribute<JsonSerializableAttribute>();
					if (attribute != null) {
						table[attribute.Key] = ToPlainValue(property.GetValue(source));
					}
				}
			}
			return table;
		}
	}
}
