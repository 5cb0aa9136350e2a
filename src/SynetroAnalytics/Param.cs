using System.Collections.Generic;
using System.Reflection;

namespace SynetroAnalytics {

	/// <summary>
	/// A parameter of an analytics event. An event is a class whose Param fields, private ones and
	/// its base classes' included, are sent under their field names.
	/// </summary>
	public abstract class Param {

		public abstract object Value { get; }

		public static Dictionary<string, string> Collect(object analyticsEvent) {
			var parameters = new Dictionary<string, string>();
			for (var type = analyticsEvent.GetType(); type != null; type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					var param = field.GetValue(analyticsEvent) as Param;
					if (param != null && param.Value != null) {
						parameters[field.Name] = param.Value.ToString();
					}
				}
			}
			return parameters;
		}
	}
}
