/*
 * Marks configuration classes with a key and finds them by reflection. CollectClassesInAssembly
 * scans only the assembly that defines this attribute and maps each marked type to its attribute.
 */
using System;

namespace Synetro {

	using System.Collections.Generic;
	using System.Reflection;

	/// <summary>
	/// Identify classes that provide configurations. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ConfigProviderAttribute : System.Attribute {

		public ConfigProviderAttribute(string key) {
			this.Name = key;
		}

		public string Name { get; private set; }

		public static Dictionary<Type, ConfigProviderAttribute> CollectClassesInAssembly() {
			Dictionary<Type, ConfigProviderAttribute> foundConfigProviders = new Dictionary<Type, ConfigProviderAttribute>();

			Assembly thisAssembly = typeof(ConfigProviderAttribute).Assembly;
			foreach (Type type in thisAssembly.GetTypes()) {
				// Inherited attributes are skipped, and multiple attributes per class are not
				// allowed, so index 0 is the only match.
				ConfigProviderAttribute[] attributes = (ConfigProviderAttribute[])type.GetCustomAttributes(typeof(ConfigProviderAttribute), false);
				if (attributes.Length > 0) {
					foundConfigProviders.Add(type, attributes[0]);
				}
			}

			return foundConfigProviders;
		}
	}
}
