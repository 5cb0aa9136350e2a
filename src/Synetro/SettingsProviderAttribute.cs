using System;

namespace Synetro {

	/// <summary>
	/// Marks a class as a part of the user settings, stored under the key.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class SettingsProviderAttribute : Attribute {

		public SettingsProviderAttribute(string key) {
			this.Key = key;
		}

		public string Key { get; private set; }
	}
}
